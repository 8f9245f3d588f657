// Stand-in for the Unity engine's physics: colliders as world-axis boxes, contacts that send
// OnTriggerEnter / OnTriggerExit / OnCollisionEnter, raycasts, a CharacterController that stands
// on the collider below, a Rigidbody that flies under gravity once unconstrained, and particle
// systems that send OnParticleCollision for the first collider along their forward.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger;
        public bool enabled = true;
        internal virtual (Vector3 center, Vector3 extents) Box() => (transform.position, Vector3.zero);

        /// <summary>
        /// Gives the world-axis box that encloses the scaled, rotated shape, so rays and contacts
        /// test this looser box, unlike Unity, which tests the exact oriented shape.
        /// </summary>
        internal (Vector3 center, Vector3 extents) Rotated(Vector3 center, Vector3 half)
        {
            half = Vector3.Scale(half, transform.lossyScale);
            Quaternion q = transform.rotation;
            Vector3 r = q * new Vector3(1, 0, 0), u = q * Vector3.up, f = q * Vector3.forward;
            var e = new Vector3(
                Math.Abs(r.x * half.x) + Math.Abs(u.x * half.y) + Math.Abs(f.x * half.z),
                Math.Abs(r.y * half.x) + Math.Abs(u.y * half.y) + Math.Abs(f.y * half.z),
                Math.Abs(r.z * half.x) + Math.Abs(u.z * half.y) + Math.Abs(f.z * half.z));
            return (transform.TransformPoint(center), e);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);
        internal override (Vector3, Vector3) Box() => Rotated(center, size * 0.5f);
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        internal override (Vector3, Vector3) Box()
        {
            Vector3 s = transform.lossyScale;
            float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            return (transform.TransformPoint(center), new Vector3(r, r, r));
        }
    }

    public class CharacterController : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2;
        public bool isGrounded { get; private set; }
        internal override (Vector3, Vector3) Box() => Rotated(center, new Vector3(radius, Math.Max(height / 2, radius), radius));

        public void Move(Vector3 motion)
        {
            // Horizontal and upward motion are applied with no collision check, unlike Unity's
            // CharacterController, which slides along colliders in the way; only the downward part
            // stops on what lies below.
            transform.position += new Vector3(motion.x, 0, motion.z);
            var (c, e) = Box();
            float drop = Math.Max(0, -motion.y), skin = 0.05f;
            isGrounded = Physics.Cast(new Vector3(c.x, c.y - e.y + skin, c.z), -Vector3.up, drop + skin, -1, transform.root, false, out RaycastHit hit);
            if (isGrounded) drop = hit.distance - skin;
            transform.position += new Vector3(0, motion.y > 0 ? motion.y : -drop, 0);
        }
    }

    public enum RigidbodyConstraints { None = 0, FreezeAll = 126 }

    public class Rigidbody : Component
    {
        public RigidbodyConstraints constraints;
        public float mass = 1;
        public Vector3 velocity;
        public void AddForce(float x, float y, float z) => velocity += new Vector3(x, y, z) * (0.02f / mass);
    }

    public class Collision
    {
        internal Collision(Collider other) { gameObject = other.gameObject; }
        public GameObject gameObject { get; }
        public Transform transform => gameObject.transform;
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
        public Transform transform => collider.transform;
    }

    public static class Physics
    {
        internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static List<Collider> Colliders() =>
            Host.Live().SelectMany(g => g.components).OfType<Collider>().Where(c => c.enabled).ToList();

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit) =>
            Raycast(origin, direction, out hit, float.PositiveInfinity);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance) =>
            Raycast(origin, direction, out hit, maxDistance, ~(1 << 2));
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask) =>
            Cast(origin, direction, maxDistance, layerMask, null, true, out hit);

        /// <summary>Nearest box along the ray; a box the ray starts in is not hit.</summary>
        internal static bool Cast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask, Transform ignoreRoot, bool triggers, out RaycastHit hit)
        {
            Vector3 d = direction.normalized;
            hit = new RaycastHit { distance = maxDistance };
            foreach (var c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0 || (c.isTrigger && !triggers) || c.transform.root == ignoreRoot) continue;
                var (center, e) = c.Box();
                float near = 0, far = float.PositiveInfinity;
                bool inside = true, miss = false;
                float[] o = { origin.x - center.x, origin.y - center.y, origin.z - center.z }, dir = { d.x, d.y, d.z }, ext = { e.x, e.y, e.z };
                for (int i = 0; i < 3 && !miss; i++)
                {
                    if (Math.Abs(o[i]) >= ext[i]) inside = false;
                    if (Math.Abs(dir[i]) < 1e-8f) { miss = Math.Abs(o[i]) > ext[i]; continue; }
                    float t1 = (-ext[i] - o[i]) / dir[i], t2 = (ext[i] - o[i]) / dir[i];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                    miss = near > far;
                }
                if (miss || inside || near > hit.distance) continue;
                hit = new RaycastHit { point = origin + d * near, distance = near, collider = c };
            }
            return hit.collider != null;
        }

        static bool Overlap(Collider a, Collider b)
        {
            var (ca, ea) = a.Box();
            var (cb, eb) = b.Box();
            return Math.Abs(ca.x - cb.x) < ea.x + eb.x && Math.Abs(ca.y - cb.y) < ea.y + eb.y && Math.Abs(ca.z - cb.z) < ea.z + eb.z;
        }

        internal static void Step()
        {
            foreach (var body in Host.Live().Select(g => g.GetComponent<Rigidbody>()).Where(b => b && b.constraints == RigidbodyConstraints.None))
            {
                // Bodies fall and move with no collision response, so they pass through colliders,
                // unlike Unity.
                body.velocity += new Vector3(0, -9.81f * Time.deltaTime, 0);
                body.transform.position += body.velocity * Time.deltaTime;
            }

            var colliders = Colliders();
            var now = new HashSet<(Collider, Collider)>();
            // Contacts are found for any overlapping pair on different roots, whether or not
            // either has a Rigidbody, unlike Unity, which needs one; no OnCollisionExit or
            // OnCollisionStay messages are sent.
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                    if (colliders[i].transform.root != colliders[j].transform.root && Overlap(colliders[i], colliders[j]))
                        now.Add((colliders[i], colliders[j]));
            foreach (var (a, b) in now.Except(touching).ToList())
            {
                if (a.isTrigger || b.isTrigger)
                {
                    Host.SendAll(a.gameObject, "OnTriggerEnter", false, b);
                    Host.SendAll(b.gameObject, "OnTriggerEnter", false, a);
                }
                else
                {
                    Host.SendAll(a.gameObject, "OnCollisionEnter", false, new Collision(b));
                    Host.SendAll(b.gameObject, "OnCollisionEnter", false, new Collision(a));
                }
            }
            foreach (var (a, b) in touching.Except(now).ToList())
            {
                if (!(a.isTrigger || b.isTrigger) || !colliders.Contains(a) || !colliders.Contains(b)) continue;
                Host.SendAll(a.gameObject, "OnTriggerExit", false, b);
                Host.SendAll(b.gameObject, "OnTriggerExit", false, a);
            }
            touching = now;

            foreach (var ps in Host.Live().SelectMany(g => g.components).OfType<ParticleSystem>().Where(p => p.isPlaying && p.enableEmission).ToList())
                if (Cast(ps.transform.position, ps.transform.forward, ps.startSpeed * ps.startLifetime, -1, ps.transform.root, false, out RaycastHit hit))
                    Host.SendAll(ps.gameObject, "OnParticleCollision", false, hit.collider.gameObject);
        }
    }
}
