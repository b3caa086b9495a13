/*
 * Three weapon kinds; Turret2 chooses beam heat handling or a rate-of-fire delay by this value.
 */
using UnityEngine;

public enum WeaponType {
    Projectile,
    Raycast,
    Beam
}
