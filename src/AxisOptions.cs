/*
 * Lists movement, look and scroll wheel axes, with None as the final member.
 */
using UnityEngine;

public enum AxisOptions {
    MoveHorizontal,
    MoveVertical,
    LookHorizontal,
    LookVertical,
    ScrollWheel,
    None,
}
