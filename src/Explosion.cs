using UnityEngine;

/// <summary>
/// A bomb fragment's blast: pushes the rigidbodies within its radius away from its centre, then
/// goes after its lifetime.
/// </summary>
public class Explosion : MonoBehaviour
{
    public float radius = 3f;
    public float force = 500f;
    public float lifetime = 1f;

    public void Init()
    {
        foreach (Rigidbody body in FindObjectsOfType<Rigidbody>())
        {
            Vector3 away = body.transform.position - transform.position;
            if (away.magnitude <= radius)
            {
                body.AddForce(away.normalized * force);
            }
        }
        Destroy(gameObject, lifetime);
    }
}
