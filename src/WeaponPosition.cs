/*
 * Three weapon placements followed by All, which WeaponManager uses as the wrap point when
 * cycling.
 */
using UnityEngine;

public enum WeaponPosition {
    Left,
    Center,
    Right,
    All,
}
