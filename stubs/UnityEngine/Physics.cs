// Stand-in for the Unity engine's physics, plainly: every collider is an axis-aligned box from its
// transform's position and scale; rigidbodies fall under gravity and rest on colliders without a
// rigidbody; overlaps send the collision and trigger messages. Raycasts do not hit triggers.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger;

        public Bounds bounds { get { return Physics.BoxOf(transform); } }

        /// <summary>
        /// Only the collider's own object is searched, while Unity's attachedRigidbody also finds a
        /// rigidbody on a parent object.
        /// </summary>
        public Rigidbody attachedRigidbody { get { return GetComponent<Rigidbody>(); } }
    }

    public class BoxCollider : Collider
    {
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true;
        public bool isKinematic;

        // A force applied over one physics step, to a body of unit mass.
        public void AddForce(Vector3 force) { velocity += force * Time.fixedDeltaTime; }
    }

    public struct ContactPoint
    {
        public Vector3 point;
    }

    public class Collision
    {
        public Collider collider;
        public ContactPoint[] contacts;
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        // The pairs that touched in the last step, and whether the pair is a trigger pair.
        internal static readonly Dictionary<KeyValuePair<Collider, Collider>, bool> contacts = new Dictionary<KeyValuePair<Collider, Collider>, bool>();

        internal static Bounds BoxOf(Transform t)
        {
            Vector3 s = t.lossyScale;
            return new Bounds(t.position, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
        }

        static List<Collider> All()
        {
            return Object.FindObjectsOfType<Collider>().ToList();
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit { distance = float.PositiveInfinity };
            foreach (Collider c in All().Where(c => !c.isTrigger))
            {
                Bounds b = c.bounds;
                float d;
                // As in Unity, a box that holds the ray's origin is not hit.
                if (!b.Contains(ray.origin) && b.IntersectRay(ray, out d) && d <= maxDistance && d < hitInfo.distance)
                    hitInfo = new RaycastHit { collider = c, distance = d };
            }
            return hitInfo.collider != null;
        }

        /// <summary>
        /// The orientation is ignored and the query box stays axis-aligned, while Unity rotates the
        /// box by it.
        /// </summary>
        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask)
        {
            var box = new Bounds(center, halfExtents * 2);
            return All().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0 && c.bounds.Intersects(box)).ToArray();
        }

        // Moves the rigidbodies, then sends Enter/Stay (and Exit for triggers) for the overlapping pairs.
        internal static void Step()
        {
            List<Collider> colliders = All();
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>().Where(b => !b.isKinematic))
            {
                if (body.useGravity)
                    body.velocity += gravity * Time.fixedDeltaTime;
                Vector3 p = body.transform.position + body.velocity * Time.fixedDeltaTime;
                body.transform.position = p;
                Collider own = body.GetComponent<Collider>();
                if (own == null || own.isTrigger)
                    continue;
                foreach (Collider ground in colliders.Where(c => !c.isTrigger && c.attachedRigidbody == null))
                {
                    Bounds a = own.bounds, g = ground.bounds;
                    bool over = a.min.x < g.max.x && a.max.x > g.min.x && a.min.z < g.max.z && a.max.z > g.min.z;
                    if (over && a.center.y >= g.max.y && a.min.y < g.max.y)
                    {
                        p.y += g.max.y - a.min.y;
                        body.transform.position = p;
                        body.velocity = new Vector3(body.velocity.x, Mathf.Max(0, body.velocity.y), body.velocity.z);
                    }
                }
            }
            var now = new Dictionary<KeyValuePair<Collider, Collider>, bool>();
            List<bool> bodies = colliders.Select(c => c.attachedRigidbody != null).ToList();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    // A kinematic rigidbody counts as a body here, so it gets OnCollision messages
                    // against static colliders and other kinematic bodies, which Unity does not
                    // send.
                    if ((bodies[i] || bodies[j]) && a.gameObject != b.gameObject && a.bounds.Intersects(b.bounds))
                        now[new KeyValuePair<Collider, Collider>(a, b)] = a.isTrigger || b.isTrigger;
                }
            foreach (var pair in now)
            {
                bool touched = contacts.ContainsKey(pair.Key);
                Collider a = pair.Key.Key, b = pair.Key.Value;
                if (pair.Value)
                {
                    string message = touched ? "OnTriggerStay" : "OnTriggerEnter";
                    Engine.SendToObject(a.gameObject, message, b);
                    Engine.SendToObject(b.gameObject, message, a);
                }
                else
                {
                    string message = touched ? "OnCollisionStay" : "OnCollisionEnter";
                    Bounds ab = a.bounds, bb = b.bounds;
                    var point = new ContactPoint { point = (Vector3.Max(ab.min, bb.min) + Vector3.Min(ab.max, bb.max)) / 2 };
                    Engine.SendToObject(a.gameObject, message, new Collision { collider = b, contacts = new[] { point } });
                    Engine.SendToObject(b.gameObject, message, new Collision { collider = a, contacts = new[] { point } });
                }
            }
            // Only trigger pairs get an Exit message here, while Unity also sends OnCollisionExit
            // when a colliding pair separates.
            foreach (var pair in contacts.Where(p => p.Value && !now.ContainsKey(p.Key) && p.Key.Key && p.Key.Value))
            {
                Engine.SendToObject(pair.Key.Key.gameObject, "OnTriggerExit", pair.Key.Value);
                Engine.SendToObject(pair.Key.Value.gameObject, "OnTriggerExit", pair.Key.Key);
            }
            contacts.Clear();
            foreach (var pair in now)
                contacts[pair.Key] = pair.Value;
        }
    }
}
