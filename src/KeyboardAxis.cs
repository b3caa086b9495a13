/*
 * Keyboard and mouse axes, horizontal and vertical for each, with None last.
 */
using UnityEngine;

public enum KeyboardAxis {
    KeyboardHorizontal,
    KeyboardVertical,
    MouseHorizontal,
    MouseVertical,
    None,
}
