/*
 * Coordinates every Turret2 in the scene from the server. Wakeful and Init each rebuild the
 * turrets list with FindObjectsOfType and forward the call to each turret. Tick sends each turret
 * its move and target commands. On clients every method returns at once, so clients never fill or
 * use the list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using System.Linq;

/// <summary>
/// Turret Independant Manager (server)
/// </summary>
public class TurretManager : Extension {
    public Transform turretTilePreFab;
    [HideInInspector]
    public List<bool> showTurret; // Just a inspector storage thing, do not use!
    [HideInInspector]
    public List<Turret2> turrets; // CONTAINS ALL TURRETS

	public override void Wakeful()
    {
        if (!GameManager.Get().isServer) return;

        // The list is rebuilt here and again in Init, so turrets present by Init are picked up
        // too.
        turrets = FindObjectsOfType<Turret2>().ToList();
        foreach (Turret2 turret in turrets)
        {
            turret.Wakeful();
        }
    }
    
	public override void Init()
    {
        if (!GameManager.Get().isServer) return;
        turrets = FindObjectsOfType<Turret2>().ToList();
        foreach (Turret2 turret in turrets)
        {
            turret.Init();
        }
    }


	public override void Tick()
    {
        if (!GameManager.Get().isServer) return;
        // Relies on the list built by Wakeful or Init; for each turret the move command goes out
        // before the target check.
        foreach (Turret2 turret in turrets)
        {
            turret.CmdMoveTurret(turret.GetID());
            turret.CmdGetClosestTarget(turret.GetID());
        }
    }
}
