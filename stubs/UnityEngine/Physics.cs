// Engine stand-in (not a physics engine): colliders are their world bounds, raycasts and casts
// test those bounds, and a CharacterController stops a downward move on the top of a solid
// collider under it. Contacts are the host's: it sends OnTriggerEnter/Stay/Exit and
// OnControllerColliderHit through SendMessage. Bodies keep their velocity; nothing integrates it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        internal virtual Bounds localBox { get { return new Bounds(Vector3.zero, Vector3.one); } }
        /// <summary>
        /// The world box encloses the eight transformed corners of the local box, so a rotated
        /// sphere or capsule gets a wider box than in Unity, where bounds fit the shape itself.
        /// </summary>
        public Bounds bounds
        {
            get
            {
                Bounds box = localBox;
                Vector3 lo = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), hi = -lo;
                for (int i = 0; i < 8; i++)
                {
                    Vector3 corner = box.center + Vector3.Scale(box.extents, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
                    Vector3 w = transform.TransformPoint(corner);
                    lo = Vector3.Min(lo, w); hi = Vector3.Max(hi, w);
                }
                return Bounds.FromMinMax(lo, hi);
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        public Vector3 extents { get { return size * 0.5f; } set { size = value * 2f; } }
        internal override Bounds localBox { get { return new Bounds(center, size); } }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        internal override Bounds localBox { get { return new Bounds(center, Vector3.one * radius * 2f); } }
    }

    /// <summary>direction: 0 along x, 1 along y, 2 along z.</summary>
    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;
        public int direction = 1;
        internal override Bounds localBox
        {
            get
            {
                Vector3 size = Vector3.one * radius * 2f;
                size[direction] = Math.Max(height, radius * 2f);
                return new Bounds(center, size);
            }
        }
    }

    [Flags]
    public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

    public class CharacterController : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;
        [NonSerialized] CollisionFlags flags;
        internal override Bounds localBox { get { return new Bounds(center, new Vector3(radius * 2f, Math.Max(height, radius * 2f), radius * 2f)); } }
        public CollisionFlags collisionFlags { get { return flags; } }
        public bool isGrounded { get { return (flags & CollisionFlags.Below) != 0; } }

        /// <summary>Applies the motion; a downward move stops on the top of the highest solid
        /// collider under it that it reaches, and then reports Below.</summary>
        public CollisionFlags Move(Vector3 motion)
        {
            flags = CollisionFlags.None;
            Bounds b = bounds;
            // Only downward moves are stopped: sideways and upward moves pass through colliders
            // and never report Sides or Above, unlike Unity's CharacterController, which blocks
            // and reports all three.
            if (motion.y < 0)
            {
                float bottom = b.min.y, reach = bottom + motion.y, landing = float.MinValue;
                foreach (Collider c in (Collider[])Object.FindObjectsOfType(typeof(Collider)))
                {
                    if (!c.enabled || c.isTrigger || c.gameObject == gameObject || Physics.Ignores(this, c)) continue;
                    Bounds o = c.bounds;
                    bool over = b.min.x + motion.x < o.max.x && b.max.x + motion.x > o.min.x && b.min.z < o.max.z && b.max.z > o.min.z;
                    float top = o.max.y;
                    if (over && top <= bottom + 1e-3f && top >= reach && top > landing) landing = top;
                }
                if (landing > float.MinValue)
                {
                    motion.y = landing - bottom;
                    flags = CollisionFlags.Below;
                }
            }
            transform.position += motion;
            return flags;
        }
    }

    /// <summary>Keeps velocity; AddForce changes it by force / mass over one fixed step.</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
        public float mass = 1f;
        [NonSerialized] bool sleeping;

        public void AddForce(Vector3 force)
        {
            if (isKinematic) return;
            // Velocity changes at once, where Unity applies the force during the next physics
            // step.
            velocity += force / mass * Time.fixedDeltaTime;
            sleeping = false;
        }
        public void Sleep() { velocity = Vector3.zero; sleeping = true; }
        public bool IsSleeping() { return sleeping || velocity.sqrMagnitude < 1e-6f; }
    }

    public class HingeJoint : Component
    {
        public Vector3 anchor;
        public Vector3 axis = Vector3.right;
        public Rigidbody connectedBody;
    }

    /// <summary>What the host hands to OnControllerColliderHit.</summary>
    public class ControllerColliderHit
    {
        public ControllerColliderHit(CharacterController controller, Collider collider, Vector3 moveDirection)
        {
            this.controller = controller; this.collider = collider; this.moveDirection = moveDirection;
        }
        public CharacterController controller { get; private set; }
        public Collider collider { get; private set; }
        public Vector3 moveDirection { get; private set; }
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    /// <summary>Tests the bounds of enabled colliders, triggers included. A ray or cast that
    /// starts inside a collider does not report it.</summary>
    public static class Physics
    {
        internal static readonly HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();

        public static void IgnoreCollision(Collider a, Collider b) { IgnoreCollision(a, b, true); }
        public static void IgnoreCollision(Collider a, Collider b, bool ignore)
        {
            if (ignore) { ignored.Add((a, b)); ignored.Add((b, a)); }
            else { ignored.Remove((a, b)); ignored.Remove((b, a)); }
        }
        internal static bool Ignores(Collider a, Collider b) { return ignored.Contains((a, b)); }

        static IEnumerable<Collider> live()
        {
            foreach (Collider c in (Collider[])Object.FindObjectsOfType(typeof(Collider)))
                if (c.enabled) yield return c;
        }

        /// <summary>Distance along a unit direction at which a ray enters the box; -1 when it
        /// misses or starts inside.</summary>
        static float enter(Vector3 origin, Vector3 dir, Bounds b, float max)
        {
            if (b.Contains(origin)) return -1;
            float near = 0, far = max;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(dir[i]) < 1e-8f)
                {
                    if (origin[i] < b.min[i] || origin[i] > b.max[i]) return -1;
                    continue;
                }
                float t1 = (b.min[i] - origin[i]) / dir[i], t2 = (b.max[i] - origin[i]) / dir[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
                if (near > far) return -1;
            }
            return near;
        }

        static RaycastHit hit(Collider c, Vector3 origin, Vector3 dir, float d)
        {
            RaycastHit h = new RaycastHit();
            // The normal is always the reversed direction, where Unity gives the surface normal at
            // the hit point.
            h.collider = c; h.distance = d; h.point = origin + dir * d; h.normal = -dir;
            return h;
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            Vector3 dir = direction.normalized;
            foreach (Collider c in live())
            {
                float d = enter(origin, dir, c.bounds, distance);
                if (d >= 0) hits.Add(hit(c, origin, dir, d));
            }
            return hits.ToArray();
        }
        public static RaycastHit[] RaycastAll(Ray ray) { return RaycastAll(ray.origin, ray.direction, float.PositiveInfinity); }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            foreach (RaycastHit h in RaycastAll(ray))
                if (!found || h.distance < hitInfo.distance) { hitInfo = h; found = true; }
            return found;
        }

        /// <summary>Sweeps the box around the capsule along the direction.</summary>
        public static RaycastHit[] CapsuleCastAll(Vector3 point1, Vector3 point2, float radius, Vector3 direction, float distance)
        {
            Vector3 r = Vector3.one * radius;
            Bounds box = Bounds.FromMinMax(Vector3.Min(point1, point2) - r, Vector3.Max(point1, point2) + r);
            Vector3 dir = direction.normalized;
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Collider c in live())
            {
                Bounds o = c.bounds;
                // A collider already overlapping the box at the start is skipped, while Unity
                // reports such colliders with distance zero.
                if (o.Intersects(box)) continue;
                float d = enter(box.center, dir, new Bounds(o.center, o.size + box.size), distance);
                if (d >= 0) hits.Add(hit(c, box.center, dir, d));
            }
            return hits.ToArray();
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            List<Collider> found = new List<Collider>();
            foreach (Collider c in live())
            {
                Bounds b = c.bounds;
                // Distance is measured to the bounding box, not the shape as in Unity, so the
                // corners of a sphere's box count as overlap.
                Vector3 closest = Vector3.Max(b.min, Vector3.Min(b.max, position));
                if ((closest - position).sqrMagnitude <= radius * radius) found.Add(c);
            }
            return found.ToArray();
        }
    }
}
