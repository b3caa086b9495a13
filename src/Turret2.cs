/*
 * Runs a networked turret: each call goes through a Command on the server, which then relays to
 * every client through a ClientRpc. Both sides find the turret by its netId string in the turrets
 * list reached through GameManager. Init adds the tile's starting yaw to spinValue and sets the
 * first shot time. Each tick, TurretManager calls CmdMoveTurret to advance the spin, then
 * CmdGetClosestTarget. That call picks the nearest player, updates beam heat or the next shot
 * time, and has clients aim and fire.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.Linq;

/// <summary>
/// This is server controlled entity, it will run logic stuff and command the WeaponSystem.cs to execute
/// </summary>
public class Turret2 : Extension {
    /// <summary>
    /// Degrees per second added to spinValue in CmdMoveTurret; a negative value spins the other
    /// way.
    /// </summary>
    public float spinSpeed;
    /// <summary>
    /// Current yaw in degrees; only RpcMoveTurret writes it back, so each CmdMoveTurret builds on
    /// the last value stored by the RPC.
    /// </summary>
    public float spinValue;
    /// <summary>
    /// Only its local Y euler angle is driven; X and Z are reset to zero whenever it moves.
    /// </summary>
    public Transform turretTile;
    /// <summary>
    /// Its activWeapon's type decides whether a shot uses beam heat or a rate-of-fire delay.
    /// </summary>
    public WeaponSystem turretController;
    /// <summary>
    /// Earliest Time.time at which CmdGetClosestTarget may fire again; beam weapons never advance
    /// it, so they pass the check on every call.
    /// </summary>
    float nextShotTime;

    public override void Wakeful()
    {
        // The turret identifies itself by its netId string so the Command and RPC can look it up
        // on each side.
        CmdWakeful(GetID());
    }

    public override void Init()
    {
        CmdInit(GetID());
    }

    /// <summary>
    /// Left empty; movement and shooting come from TurretManager calling the Cmd methods directly.
    /// </summary>
    public override void Tick()
    {
    }

    //  COMMANDS & RPCs FUNCTIONS
    [Command]
    public void CmdWakeful(string netID)
    {
        // Relays to every client so each runs WeaponSystem.Wakeful on its own copy of this turret.
        RpcWakeful(netID);
    }

    [ClientRpc]
    void RpcWakeful(string netID)
    {
        GetTurretByID(netID).turretController.Wakeful();
    }

    [Command]
    public void CmdInit(string netID)
    {
        // Adds the tile's placed yaw to spinValue, so spinning starts from that angle; e.g.
        // spinValue 10 and yaw 90 give 100.
        GetTurretByID(netID).spinValue += GetTurretByID(netID).turretTile.localEulerAngles.y;
        // Setting it to now lets the turret fire on its first target check.
        nextShotTime = Time.time;
        RpcInit(netID);
    }

    [ClientRpc]
    void RpcInit(string netID)
    {
        // Each client initializes its own weapon system after the server has set the spin offset.
        GetTurretByID(netID).turretController.Init();
    }

    [Command]
    public void CmdGetClosestTarget(string netID)
    {
        Turret2 turret = GetTurretByID(netID);
        // Nothing is aimed or fired until the turret's own shot time has passed.
        if (turret.nextShotTime <= Time.time)
        {
            // BEAM WEAPON STUFF
            float newHeat = -1f;
            // Stays false for non-beam weapons and for a beam that is cooling or just overheated;
            // clients pass it to RemoteFire.
            bool beaming = false;

            // GET CLOSEST TARGET
            Vector3 targetLocation = new Vector3(0, turret.turretController.transform.position.y, 0);
            // Starting at infinity makes the first living player always win; with no players the
            // target stays at the turret's height above the world origin.
            float smallestDistance = Mathf.Infinity;
            foreach (FirstPersonCharacter player in GameManager.Get().GetPlayersList())
            {
                // A player whose character was destroyed stays in the list, so it is skipped.
                if (player == null) continue;

                // Distance is measured from the weapon system's transform, not from the turret
                // tile.
                float dist = (player.transform.position - turret.turretController.transform.position).magnitude;
                // Strict less-than keeps the earlier player in the list when two are at equal
                // distance.
                if (dist < smallestDistance)
                {
                    targetLocation = player.transform.position;
                    smallestDistance = dist;
                }
            }
            // Shoot at end location
            switch (turret.turretController.activWeapon.type)
            {
                case WeaponType.Beam:
                    newHeat = turret.turretController.activWeapon.beamHeat;
                    // Heat rises by deltaTime per call while it is at or under maxBeamHeat and not
                    // cooling down. An infinite beam keeps the same heat. Past maxBeamHeat it cools
                    // down to zero before it heats up again.
                    if (newHeat <= turret.turretController.activWeapon.maxBeamHeat || turret.turretController.activWeapon.coolingDown)
                    {
                        if (!turret.turretController.activWeapon.coolingDown)
                        {
                            if (!turret.turretController.activWeapon.infiniteBeam)
                            {
                                newHeat += Time.deltaTime;
                            }
                            beaming = true;
                        }
                        else
                        {
                            // Trace with maxBeamHeat 1 and deltaTime 0.02: heat 0.99 becomes 1.01
                            // while beaming; the next call starts cooling without firing; then
                            // heat falls 0.02 per call until it reaches 0 or below.
                            newHeat -= Time.deltaTime;
                            if (newHeat <= 0)
                            {
                                turret.turretController.activWeapon.coolingDown = false;
                            }
                        }
                    }
                    else turret.turretController.activWeapon.coolingDown = true;
                    // Heat is written back on every call, including the overheat call where it is
                    // unchanged.
                    turret.turretController.activWeapon.beamHeat = newHeat;

                    break;
                case WeaponType.Projectile:
                    // GetActualROF is added to Time.time, so it is the delay in seconds between
                    // shots; e.g. 0.5 allows two shots per second.
                    turret.nextShotTime = Time.time + turret.turretController.activWeapon.GetActualROF();
                    break;
                case WeaponType.Raycast:
                    turret.nextShotTime = Time.time + turret.turretController.activWeapon.GetActualROF();
                    break;
                default:
                    // Any other type only logs; beaming stays false and clients are still told to
                    // shoot.
                    Debug.LogError("Turret has unhandled WeaponType at CmdGetClosestTarget(string)");
                    break;
            }
            // Sent for every weapon type once the shot time has passed, including a cooling beam
            // with beaming false.
            RpcShootAtTarget(netID, targetLocation, beaming);
        }
    }

    [ClientRpc]
    void RpcShootAtTarget(string netID, Vector3 targetLocation, bool beaming)
    {
        WeaponSystem wSystem = GetTurretByID(netID).turretController;
        // Beam weapons skip muzzle aiming and fire with the muzzles as they are.
        if (wSystem.activWeapon.type != WeaponType.Beam)
        {
            // ROTATE MUZZLE
            ToTurn[] toTurnScripts = wSystem.activWeapon.GetComponentsInChildren<ToTurn>();
            // Needs at least two ToTurn components under the active weapon; only the first two are
            // pointed at the target.
            toTurnScripts[0].transform.LookAt(targetLocation);
            toTurnScripts[1].transform.LookAt(targetLocation);
        }
        // Shoot at end location
        wSystem.Tick();
        wSystem.activWeapon.RemoteFire(beaming);
    }

    [Command]
    public void CmdMoveTurret(string netID)
    {
        // Next yaw is spinValue plus spinSpeed times deltaTime, e.g. 170 + 30 × 0.5 = 185, which
        // is then passed to Wrap with bounds -180 and 180.
        float newSpin = GetTurretByID(netID).spinValue + GetTurretByID(netID).spinSpeed * Time.deltaTime;
        newSpin = Wrap(newSpin, -180f, 180f);
        // The server does not store newSpin here; spinValue changes only inside the RPC.
        RpcMoveTurret(netID, newSpin);
    }

    [ClientRpc]
    void RpcMoveTurret(string netID, float newSpin)
    {
        GetTurretByID(netID).spinValue = newSpin;
        // Only yaw is applied, so any X or Z tilt on the tile is cleared on every move.
        GetTurretByID(netID).turretTile.localEulerAngles = new Vector3(0, newSpin, 0);
    }

    public string GetID()
    {
        // This string is the key for every lookup in the Commands and RPCs.
        return GetComponent<NetworkIdentity>().netId.ToString();
    }

    Turret2 GetTurretByID(string netID)
    {
        // Searches the list on each call; FirstOrDefault gives null when no turret in the list has
        // that id.
        return GameManager.Get().aM.tM.turrets.Where(t => t.GetID() == netID).FirstOrDefault();
    }
}
