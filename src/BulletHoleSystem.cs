/*
 * Three alternatives, Tag, Material and Physic_Material, numbered 0 to 2 in declaration order.
 */
using UnityEngine;

public enum BulletHoleSystem {
    Tag,
    Material,
    Physic_Material,
}
