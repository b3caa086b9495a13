/*
 * Four beam phases, HeatUp, Running, HeatDown and Stop, valued 0 to 3.
 */
using UnityEngine;

public enum beamState {
    HeatUp,
    Running,
    HeatDown,
    Stop,
}
