/*
 * Lean positions Left, Right and Center, followed by None.
 */
using UnityEngine;

public enum LeanStates {
    Left,
    Right,
    Center,
    None,
}
