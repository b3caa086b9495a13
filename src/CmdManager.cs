/*
 * Sends the local player's weapon actions through the server and replays them on every client
 * using UNet's Command and ClientRpc pairs. Each public Call method runs only on the local
 * player's copy and sends a Command; the server checks or processes the action and broadcasts an
 * Rpc. Each client then finds the shooter in GameManager by this object's netId and calls the
 * matching method on that player's active weapon. For Fire, only the server raycasts and applies
 * hits. The server can also push pickup effects and pickup removal to all clients.
 */
using UnityEngine;
using UnityEngine.Networking;

public class CmdManager : NetworkBehaviour
{
    public float disabledAtBeginning = 500;

    // -----------------------------------------------------------------------------------------------
    // Start fire by player
    public void CallFire(Vector3 raycastStartSpot, Vector3 direction, float range, Munition effect, float power, bool canFire, bool dryFire)
    {
        // Only the player object this client owns may send Commands, so calls on the remote copies
        // of other players do nothing.
        if (isLocalPlayer)
            CmdFire(raycastStartSpot, direction, range, effect, power, canFire, dryFire);
    }

    [Command]
    void CmdFire(Vector3 raycastStartSpot, Vector3 direction, float range, Munition effect, float power, bool canFire, bool dryFire)
    {
        // Range and the size of the power are the server's, from its copy of the shooter's
        // weapon; only the sign, which the shooter flips with Fire02, comes from the client.
        Weapon weapon = GameManager.Get().GetPlayerByID(netId.ToString()).weapon.activWeapon;

        // canFire is decided by the client; when it is false, no hit is applied and no Rpc is
        // sent, so no client plays the shot.
        if (canFire)
        {
            RaycastHit hit;
            Ray ray = new Ray(raycastStartSpot, direction);


            // A dry shot, with no ammunition left, hits nothing.
            if (!dryFire && Physics.Raycast(ray, out hit, weapon.range))
            {
                Hitbox hitInfo = hit.collider.transform.GetComponent<Hitbox>();

                // Colliders without a Hitbox take no damage. Example: client power -1 with server
                // weapon power 10 and munitionValue 2 gives Sign(-1) * Abs(20) = -20.
                if (hitInfo != null)
                    hitInfo.OnHitReceive(effect, Mathf.Sign(power) * Mathf.Abs(weapon.power * weapon.munitionValue));
            }

            // Sent even after a miss or a dry shot, so every client plays the shot or the dry
            // click.
            RpcFire(dryFire);
        }
    }

    [ClientRpc]
    void RpcFire(bool dryFire)
    {
        // Every client resolves the shooter from its own GameManager registry using this object's
        // netId.
        GameManager.Get().GetPlayerByID(netId.ToString()).weapon.activWeapon.Fire(dryFire);
    }


    // -----------------------------------------------------------------------------------------------
    // Start beam by player
    public void CallBeam()
    {
        if (isLocalPlayer)
            CmdBeam();
    }

    [Command]
    void CmdBeam()
    {
        // The server makes no checks on a beam and only relays it to all clients.
        RpcBeam();
    }

    [ClientRpc]
    void RpcBeam()
    {
        GameManager.Get().GetPlayerByID(netId.ToString()).weapon.activWeapon.Beam();
    }
    // -----------------------------------------------------------------------------------------------
    // Start Launch/shoot by player
    public void CallLaunch(bool canFire, bool dryFire)
    {
        if (isLocalPlayer)
            CmdLaunch(canFire, dryFire);
    }

    [Command]
    void CmdLaunch(bool canFire, bool dryFire)
    {
        // Launch does no raycast on the server, so any hit it causes is not handled here.
        if (canFire)
        {
            RpcLaunch(dryFire);
        }
    }

    [ClientRpc]
    void RpcLaunch(bool dryFire)
    {
        GameManager.Get().GetPlayerByID(netId.ToString()).weapon.activWeapon.Launch(dryFire);
    }
    // -----------------------------------------------------------------------------------------------
    // server komunication

    [Command]
    public void CmdObjectHitReceive(Munition effect, float power, Vector3 dir, string netID)
    {
    }

    /// <summary>
    /// Sets the effect on every weapon the target player carries, not only the active one.
    /// </summary>
    [ClientRpc]
    public void RpcApplyPickupEffect(string targetID, Munition effect)
    {
        // Only applies to players' weapons
        foreach (Weapon w in GameManager.Get().GetPlayerByID(targetID).weapon.weapons)
            w.effect = effect;
    }

    [ClientRpc]
    public void RpcDestoryObject(string objectID)
    {
        // The pickup is looked up while it is still registered, then removed from GameManager's
        // registry before its GameObject is destroyed on each client.
        GameObject objectTodestroyed = GameManager.Get().GetPickupByID(objectID).gameObject;

        GameManager.Get().UnregisterPickup(objectID);
        Destroy(objectTodestroyed);        
    }
}
