/*
 * Moves this object down one world unit every frame while A is held and up one unit while Q is
 * held. Holding both keys cancels out.
 */
using UnityEngine;

public class test : MonoBehaviour {

	// Update is called once per frame
	void Update () {
        if (Input.GetKey(KeyCode.A)){
            Vector3 pos = transform.position;
            pos.y--;

            transform.position = pos;
        }
        if (Input.GetKey(KeyCode.Q))
        {
            Vector3 pos = transform.position;
            pos.y++;

            transform.position = pos;
        }
    }
}
