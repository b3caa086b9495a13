/*
 * Destroys any game object whose collider collides with this object's collider.
 */
using UnityEngine;

public class GarbageCan : MonoBehaviour
{

    private void OnCollisionEnter(Collision collision)
    {
        Destroy(collision.gameObject);
    }
}
