/*
 * Spawns one networked copy of a prefab at this transform when the server starts, then registers
 * it with the GameManager as a pickup or as a usable object. A pickup keeps a reference back to
 * this spawner. Once AllowRespawn sets the flag, the next Tick starts a coroutine that waits
 * secondsTillRespawn and spawns again.
 */
using UnityEngine.Networking;
using System.Collections;

public class ObjectSpawner : Extension {

    public UnityEngine.GameObject objectPrefab;
    public bool isPickup;
    [UnityEngine.Header("Respawn of Object")]
    public int secondsTillRespawn = 60;
    bool canRespawn = false;

    public override void Wakeful() { base.Wakeful(); }
	public override void Init () { base.Init (); }
	public override void Tick () 
	{
		base.Tick ();  

		if (canRespawn) {
			StartCoroutine (Respawn ());
			// Clearing the flag at once keeps later Ticks from starting a second coroutine for the
			// same respawn.
			canRespawn = false;
		} 
	}

	public override void OnStartServer () 
	{
		Spawn ();
	}

    void Spawn()
    {
       UnityEngine.GameObject pickup = UnityEngine.Object.Instantiate(objectPrefab, transform.position, transform.rotation);
       NetworkServer.Spawn(pickup);

		if (isPickup) {
			pickup.GetComponent<PowerUp>().spawner = this;
			GameManager.Get().RegisterPickup (pickup.GetComponent<PowerUp>());
		} else {
			GameManager.Get().RegisterObject(pickup.GetComponent<UseableObject>());
		}
    }

	IEnumerator Respawn () {
		yield return new UnityEngine.WaitForSeconds (secondsTillRespawn);
		Spawn ();
	}

	public void AllowRespawn () {
		canRespawn = true;
	}

}
