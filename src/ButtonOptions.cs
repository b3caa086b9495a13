/*
 * Enumerates input actions, from movement and firing through four placeholders and ten numbered
 * weapon slots, ending with None; reordering members shifts their integer values.
 */
using UnityEngine;

public enum ButtonOptions {
    Jump,
    Reload,
    Zoom,
    Fire01,
    Fire02,
    SpecialLeft,
    SpecialRight,
    LeanLeft,
    LeanRight,
    Placeholder00,
    Placeholder01,
    Placeholder02,
    Placeholder03,
    Run,
    Crouch,
    Prone,
    Cancel,
    Start,
    Pause,
    Weapon0,
    Weapon1,
    Weapon2,
    Weapon3,
    Weapon4,
    Weapon5,
    Weapon6,
    Weapon7,
    Weapon8,
    Weapon9,
    None,
}
