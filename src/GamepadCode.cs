/*
 * Names gamepad controls: face buttons, bumpers, triggers, d-pad, stick clicks, Start and Back,
 * with None last.
 */
using UnityEngine;

public enum GamepadCode {
    FaceButtonUp,
    FaceButtonLeft,
    FaceButtonDown,
    FaceButtonRight,
    LeftBumper,
    LeftTrigger,
    RightBumper,
    RightTrigger,
    DPadUp,
    DPadDown,
    DPadLeft,
    DPadRight,
    LeftStickButton,
    RightStickButton,
    Start,
    Back,
    None,
}
