// Stands in for Unity physics, plainly: axis-aligned BoxCollider boxes, Rigidbody as state
// only, trigger and collision messages from box overlaps each fixed step, and Raycast
// against the same boxes.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();

        // The world box; false when the collider has none.
        internal virtual bool Box(out Vector3 min, out Vector3 max)
        {
            min = max = Vector3.zero;
            return false;
        }
    }

    // World box: the transform's position plus center, sized by the lossy scale; rotation is
    // ignored.
    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        internal override bool Box(out Vector3 min, out Vector3 max)
        {
            Vector3 s = transform.lossyScale;
            Vector3 c = transform.position + Vector3.Scale(center, s);
            Vector3 h = Vector3.Scale(size, s) * 0.5f;
            h = new Vector3(Mathf.Abs(h.x), Mathf.Abs(h.y), Mathf.Abs(h.z));
            min = c - h;
            max = c + h;
            return true;
        }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic { get; set; }
        public Vector3 velocity { get; set; }
    }

    /// <summary>
    /// Gives only the other collider and what follows from it; Unity's Collision also reports
    /// contacts, relativeVelocity and impulse.
    /// </summary>
    public class Collision
    {
        internal Collision(Collider other)
        {
            collider = other;
        }

        public Collider collider { get; }
        public Rigidbody rigidbody => collider.attachedRigidbody;
        public Transform transform => rigidbody != null ? rigidbody.transform : collider.transform;
        public GameObject gameObject => transform.gameObject;
    }

    /// <summary>
    /// Carries only the collider and the distance; Unity's RaycastHit also reports point, normal,
    /// transform and rigidbody.
    /// </summary>
    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public float distance { get; set; }
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

        static Dictionary<(Collider, Collider), bool> contacts = new Dictionary<(Collider, Collider), bool>();

        static List<Collider> Colliders()
        {
            var list = new List<Collider>();
            foreach (GameObject go in Runtime.objects)
            {
                if (go.activeInHierarchy)
                {
                    foreach (Component c in go.components)
                    {
                        if (c is Collider col && col.enabled && col.Box(out _, out _))
                        {
                            list.Add(col);
                        }
                    }
                }
            }
            return list;
        }

        // One fixed step. As in Unity, a pair counts only with a Rigidbody on one side (for a
        // collision, a non-kinematic one); a collider that is deactivated, disabled or destroyed
        // while overlapping leaves without an exit message.
        internal static void Step()
        {
            List<Collider> list = Colliders();
            var now = new Dictionary<(Collider, Collider), bool>();
            for (int i = 0; i < list.Count; i++)
            {
                list[i].Box(out Vector3 amin, out Vector3 amax);
                for (int j = i + 1; j < list.Count; j++)
                {
                    Collider a = list[i], b = list[j];
                    b.Box(out Vector3 bmin, out Vector3 bmax);
                    // Skips every pair whose colliders share a root, even when each side has its
                    // own Rigidbody; Unity does report contacts between separate Rigidbodies in
                    // one hierarchy and skips only colliders of the same Rigidbody.
                    if (a.transform.root == b.transform.root || amin.x > bmax.x || bmin.x > amax.x
                        || amin.y > bmax.y || bmin.y > amax.y || amin.z > bmax.z || bmin.z > amax.z)
                    {
                        continue;
                    }
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    bool trigger = a.isTrigger || b.isTrigger;
                    bool counts = trigger ? ra != null || rb != null : (ra != null && !ra.isKinematic) || (rb != null && !rb.isKinematic);
                    if (counts)
                    {
                        now[a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a)] = trigger;
                    }
                }
            }
            var live = new HashSet<Collider>(list);
            foreach (var pair in contacts)
            {
                bool gone = !now.TryGetValue(pair.Key, out bool kind) || kind != pair.Value;
                if (gone && live.Contains(pair.Key.Item1) && live.Contains(pair.Key.Item2))
                {
                    Notify(pair.Key.Item1, pair.Key.Item2, pair.Value, "Exit");
                }
            }
            foreach (var pair in now)
            {
                bool stay = contacts.TryGetValue(pair.Key, out bool kind) && kind == pair.Value;
                Notify(pair.Key.Item1, pair.Key.Item2, pair.Value, stay ? "Stay" : "Enter");
            }
            contacts = now;
        }

        static void Notify(Collider a, Collider b, bool trigger, string phase)
        {
            Send(a, b, trigger, phase);
            Send(b, a, trigger, phase);
        }

        // To the collider's object and, when different, to its Rigidbody's object; disabled
        // behaviours receive these too.
        static void Send(Collider self, Collider other, bool trigger, string phase)
        {
            if (!self || !self.gameObject.activeInHierarchy)
            {
                return;
            }
            Rigidbody r = self.attachedRigidbody;
            object arg = other;
            if (!trigger)
            {
                arg = new Collision(other);
            }
            var targets = new List<GameObject> { self.gameObject };
            if (r != null && r.gameObject != self.gameObject)
            {
                targets.Add(r.gameObject);
            }
            foreach (GameObject go in targets)
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (c is MonoBehaviour b && b.awoken && go.activeInHierarchy)
                    {
                        Runtime.Send(b, (trigger ? "OnTrigger" : "OnCollision") + phase, arg);
                    }
                }
            }
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default;
            Vector3 d = direction.normalized;
            float best = maxDistance;
            foreach (Collider c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0)
                {
                    continue;
                }
                c.Box(out Vector3 min, out Vector3 max);
                float near = float.NegativeInfinity, far = float.PositiveInfinity;
                for (int k = 0; k < 3; k++)
                {
                    float o = k == 0 ? origin.x : k == 1 ? origin.y : origin.z;
                    float v = k == 0 ? d.x : k == 1 ? d.y : d.z;
                    float lo = k == 0 ? min.x : k == 1 ? min.y : min.z;
                    float hi = k == 0 ? max.x : k == 1 ? max.y : max.z;
                    if (Mathf.Abs(v) < 1e-9f)
                    {
                        if (o < lo || o > hi)
                        {
                            far = -1;
                        }
                        continue;
                    }
                    float t1 = (lo - o) / v, t2 = (hi - o) / v;
                    if (t1 > t2)
                    {
                        (t1, t2) = (t2, t1);
                    }
                    if (t1 > near)
                    {
                        near = t1;
                    }
                    far = Mathf.Min(far, t2);
                }
                // A ray starting inside a box does not hit it.
                if (near >= 0 && near <= far && near <= best)
                {
                    best = near;
                    hitInfo = new RaycastHit { collider = c, distance = near };
                }
            }
            return hitInfo.collider != null;
        }
    }
}
