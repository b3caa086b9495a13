/*
 * Two damage kinds, Direct (0) and Explosion (1).
 */
using UnityEngine;

public enum DamageType {
    Direct,
    Explosion,
}
