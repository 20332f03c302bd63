// Stand-in for the engine's physics, kept plain: every collider is a sphere round its transform,
// a Rigidbody moves by its velocity each fixed step (no gravity, no ground, no contact response),
// and two colliders that begin to overlap get OnTriggerEnter or OnCollisionEnter.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask)
        {
            return mask.value;
        }

        public static implicit operator LayerMask(int value)
        {
            return new LayerMask { value = value };
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        public Rigidbody attachedRigidbody
        {
            get { return GetComponentInParent<Rigidbody>(); }
        }

        internal virtual Vector3 Center
        {
            get { return transform.position; }
        }

        internal virtual float Radius
        {
            get { return 0.5f; }
        }
    }

    /// <summary>
    /// Taken as the sphere round its center that holds the whole capsule.
    /// </summary>
    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;

        internal override Vector3 Center
        {
            get { return transform.position + transform.rotation * center; }
        }

        internal override float Radius
        {
            get { return Math.Max(radius, height / 2f); }
        }
    }

    /// <summary>
    /// Has no mesh here: it is the base class's sphere of radius 0.5 round the transform, while the
    /// engine tests contacts against the mesh itself.
    /// </summary>
    public class MeshCollider : Collider
    {
    }

    public class Rigidbody : Component
    {
        public float mass = 1f;
        public float drag;
        public float angularDrag = 0.05f;
        public Vector3 velocity;
        internal Vector3 angularVelocity;
        public bool isKinematic;
        [NonSerialized] Vector3 pendingVelocity, pendingSpin;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            pendingVelocity += Change(force, mode);
        }

        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            pendingSpin += Change(torque, mode);
        }

        Vector3 Change(Vector3 amount, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Force: return amount * Time.fixedDeltaTime / mass;
                case ForceMode.Acceleration: return amount * Time.fixedDeltaTime;
                case ForceMode.Impulse: return amount / mass;
                default: return amount;
            }
        }

        /// <summary>
        /// angularVelocity is summed here but never turns the transform, whereas the engine rotates
        /// the body by it each step.
        /// </summary>
        internal void Step(float dt)
        {
            if (isKinematic)
            {
                pendingVelocity = pendingSpin = Vector3.zero;
                return;
            }
            velocity = (velocity + pendingVelocity) * Math.Max(0f, 1f - drag * dt);
            angularVelocity = (angularVelocity + pendingSpin) * Math.Max(0f, 1f - angularDrag * dt);
            pendingVelocity = pendingSpin = Vector3.zero;
            transform.position += velocity * dt;
        }
    }

    public class CharacterJoint : Component
    {
        public Rigidbody connectedBody;
    }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }
        public Collider collider { get; internal set; }
        public Vector3 impulse { get; internal set; }
        public Vector3 relativeVelocity { get; internal set; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
    }

    public static class Physics
    {
        internal const int DefaultRaycastLayers = ~4;
        internal const int AllLayers = ~0;
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static List<Collider> Colliders(int layerMask)
        {
            List<Collider> found = new List<Collider>();
            foreach (GameObject go in Driver.Scene())
            {
                if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0)
                    continue;
                foreach (Component c in go.components)
                {
                    if (c is Collider collider && collider.enabled)
                        found.Add(collider);
                }
            }
            return found;
        }

        /// <summary>
        /// The distance along the ray where it enters the collider; a ray that starts inside a
        /// collider does not hit it, as in the engine.
        /// </summary>
        static float Entry(Vector3 origin, Vector3 direction, Collider c)
        {
            Vector3 f = origin - c.Center;
            float r = c.Radius;
            float cc = f.sqrMagnitude - r * r;
            if (cc <= 0f)
                return float.NaN;
            float b = Vector3.Dot(f, direction);
            float disc = b * b - cc;
            if (disc < 0f)
                return float.NaN;
            float t = -b - (float)Math.Sqrt(disc);
            return t >= 0f ? t : float.NaN;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default;
            Vector3 dir = direction.normalized;
            float best = maxDistance;
            bool hit = false;
            foreach (Collider c in Colliders(layerMask))
            {
                float t = Entry(origin, dir, c);
                if (t <= best)
                {
                    best = t;
                    hit = true;
                    hitInfo = new RaycastHit { collider = c };
                }
            }
            return hit;
        }

        public static bool Linecast(Vector3 start, Vector3 end, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(start, end - start, out RaycastHit hit, (end - start).magnitude, layerMask);
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
        {
            return Colliders(layerMask).FindAll(c => (c.Center - position).magnitude < c.Radius + radius).ToArray();
        }

        /// <summary>
        /// One fixed step: bodies move, then each pair of colliders on different bodies (a
        /// Rigidbody on at least one) that begins to overlap is told so.
        /// </summary>
        internal static void Step(float dt)
        {
            foreach (GameObject go in Driver.Scene())
            {
                Rigidbody rb = go.GetComponent<Rigidbody>();
                if (rb != null && go.activeInHierarchy)
                    rb.Step(dt);
            }
            List<Collider> all = Colliders(AllLayers);
            Rigidbody[] bodies = all.ConvertAll(c => c.attachedRigidbody).ToArray();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
            {
                Collider a = all[i];
                Rigidbody ra = bodies[i];
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider b = all[j];
                    Rigidbody rb = bodies[j];
                    // Pairs are skipped only when neither collider has a body or both share one.
                    // So two kinematic bodies, or a kinematic body and a collider with no body,
                    // still get OnCollisionEnter, which the engine sends only where a
                    // non-kinematic body takes part. No stay or exit messages are ever sent.
                    if ((ra == null && rb == null) || ra == rb)
                        continue;
                    if ((a.Center - b.Center).magnitude >= a.Radius + b.Radius)
                        continue;
                    now.Add((a, b));
                    if (!touching.Contains((a, b)))
                        Touch(a, ra, b, rb);
                }
            }
            touching = now;
        }

        static void Touch(Collider a, Rigidbody ra, Collider b, Rigidbody rb)
        {
            if (a.isTrigger || b.isTrigger)
            {
                Driver.Send(a.gameObject, "OnTriggerEnter", b);
                Driver.Send(b.gameObject, "OnTriggerEnter", a);
                return;
            }
            Vector3 va = ra != null ? ra.velocity : Vector3.zero;
            Vector3 vb = rb != null ? rb.velocity : Vector3.zero;
            float ma = ra != null && !ra.isKinematic ? ra.mass : 0f;
            float mb = rb != null && !rb.isKinematic ? rb.mass : 0f;
            float reduced = ma > 0f && mb > 0f ? ma * mb / (ma + mb) : Math.Max(ma, mb);
            Vector3 impulse = (vb - va) * reduced;
            Driver.Send(a.gameObject, "OnCollisionEnter", new Collision { gameObject = b.gameObject, collider = b, impulse = impulse, relativeVelocity = vb - va });
            Driver.Send(b.gameObject, "OnCollisionEnter", new Collision { gameObject = a.gameObject, collider = a, impulse = -impulse, relativeVelocity = va - vb });
        }

        internal static void Clear()
        {
            touching.Clear();
        }
    }
}
