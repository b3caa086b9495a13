/*
 * Declares two named constants, Full and Semi, backed by the default int values 0 and 1.
 */
using UnityEngine;

public enum Auto {
    Full,
    Semi,
}
