/*
 * Horizontal and vertical axes of the left and right sticks, with None appended last.
 */
using UnityEngine;

public enum GamepadAxis {
    LeftStickHorizontal,
    LeftStickVertical,
    RightStickHorizontal,
    RightStickVertical,
    None,
}
