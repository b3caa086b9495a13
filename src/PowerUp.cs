/*
 * When a FirstPersonCharacter enters its trigger, this pickup asks the server to apply its
 * munition effect to that player and to destroy the pickup through the GameManager's cmd RPCs. The
 * server looks the pickup up by net id in the registered pickup list and stops if it isn't there.
 * On destruction, a copy that has a spawner tells it to allow a respawn.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;

public class PowerUp : NetworkBehaviour {

	public Munition effect;
	public ObjectSpawner spawner;

	//Applying Power-Up Effect on Collision
	public void OnTriggerEnter(Collider collision) 
    {
        var fpc = collision.transform.GetComponent<FirstPersonCharacter>();
        if (fpc != null)
        {
            CmdOnItemPickup(GetID(), effect, fpc.GetID());
        }
        
    }
	
	public string GetID () {
		// The netId is returned as text, so ids are compared as strings in CmdOnItemPickup and
		// passed to the RPCs as strings.
		return this.GetComponent<NetworkIdentity>().netId.ToString();
	}

    [Command]
    public void CmdOnItemPickup(string pickupNetID, Munition effect, string netid)
    {
        // The pickup count is taken from the GameManager's list, not from this object, so a pickup
        // that was already removed is ignored.
        var pickup = GameManager.Get().GetPickupList().Where(o => o.GetID() == pickupNetID).FirstOrDefault();
        // Another player may have taken it in the same physics step.
        if (pickup == null) return;
        
        Collider[] c = Physics.OverlapBox(gameObject.transform.position, transform.localScale/2, Quaternion.identity, GameManager.Get().targetLayer);
        int i = UnityEngine.Random.Range(0, c.Length - 1);
        
        GameManager.Get().cmd.RpcApplyPickupEffect(netid, effect);
		GameManager.Get().cmd.RpcDestoryObject(GetID());
    }

	public override void OnNetworkDestroy() 
	{
		// Only the server's copy knows its spawner.
		if (spawner != null)
			spawner.AllowRespawn ();
	}

}
