/*
 * Three projectile kinds, Standard, Seeker and ClusterBomb, valued 0 to 2.
 */
using UnityEngine;

public enum ProjectileType {
    Standard,
    Seeker,
    ClusterBomb,
}
