using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// CONE COLLIDER (client), WEAPON CONTROLLER (client), MUZZLE_1 (client)
/// </summary>
public class TurretCircle : Extension {

}
