using UnityEngine.Networking;
using UnityEngine;

public class BombFragment : Extension
{
	public	Explosion 		explosion;							///< Explosion qui sera déclensché lors de la collision	
	public	Munition 		effect; 							///< effet(s) que la bombe va transmettre aux joueurs ciblés
	[HideInInspector]
	public	WeaponSystem	parent;

	public	float			speed = 5.0f;						///< vitesse du fragment

	public override void Wakeful()
	{
	}

	///< @fn void Init()
	///< @brief définie la direction sur un axe aléatoire
	public override void Init()
	{
		// Integer Range excludes its maximum, so each axis gets a whole angle from -180 to 179
		// degrees.
		transform.Rotate (Random.Range (-180, 180), Random.Range (-180, 180), Random.Range (-180, 180));
	}

	///< @fn void Tick()
	///< @brief déplace le fragment sur l'axe émit par Init()
	public override void Tick()
	{
		// Moves along the fragment's own forward axis; at speed 5 and 0.02 s per frame that is 0.1
		// units.
		transform.Translate(0, 0, speed * Time.deltaTime);
	}

	///< @fn void OnCollisionEnter(Collision col)
	///< @brief déclenche l'explosion afin de causer des dégat et bloque l'agrandissement de la bulle
	private void OnCollisionEnter(Collision col)
	{
		// Fragments touching each other do not explode; any other collider sets off the explosion
		// at the first contact point.
		if (col.collider.gameObject.GetComponent<BombFragment>() == null)
			Explode(col.contacts[0].point);
	}

	void Explode(Vector3 position)
	{
		if (explosion != null)
		{
			// parent must be set before a hit, since the explosion is placed under its
			// effectParent.
			Explosion boum = Instantiate(explosion, position, Quaternion.identity, parent.effectParent);// crée le gameobject de l'explosion
			boum.Init();// lance l'explosion
		}
		// The fragment is removed even when no explosion is assigned.
		Destroy(gameObject);// suppression du fragment
	}

	private void UNetVersion()
	{
	}
	public override bool OnSerialize(NetworkWriter writer, bool forceAll)
	{
		// Reports a write only when the base class wrote state; the fragment adds none of its own.
		bool wroteSyncVar = false;

		if (base.OnSerialize (writer, forceAll))
			wroteSyncVar = true;

		return wroteSyncVar;
	}

	public override void OnDeserialize(NetworkReader reader, bool initialState)
	{
		base.OnDeserialize (reader, initialState);
	}
}
