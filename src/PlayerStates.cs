/*
 * Movement states from Walking to Jumping, with None as the last member.
 */
using UnityEngine;

public enum PlayerStates {
    Walking,
    Standing,
    Running,
    Crouching,
    Proning,
    Jumping,
    None,
}
