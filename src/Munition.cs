/*
 * Six members, Move, Rotation, Scale, Holo, Destroy and None, valued 0 to 5.
 */
using UnityEngine;

public enum Munition {
    Move,
    Rotation,
    Scale,
    Holo,
    Destroy,
    None,
}
