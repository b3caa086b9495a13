/*
 * Six direction names, Forward through Right, followed by None.
 */
using UnityEngine;

public enum Direction {
    Forward,
    Backward,
    Up,
    Down,
    Left,
    Right,
    None,
}
