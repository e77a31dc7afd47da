// Stand-in for Unity's engine (UnityEngine): a plain 2D physics, stepped at the fixed step.
// Bodies move by velocity, gravity and forces; a dynamic body is pushed out of the solid
// colliders of static or kinematic bodies; overlaps that begin or end raise the trigger and
// collision messages; queries look at enabled colliders on active objects.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force,
        Impulse
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }

        public Rigidbody2D attachedRigidbody => gameObject.GetComponentInParent<Rigidbody2D>();

        internal bool Live => Alive(this) && enabled && gameObject.activeInHierarchy;

        internal Vector2 Center => transform.TransformPoint(offset);

        /// <summary>World-space box around the collider.</summary>
        public abstract Bounds bounds { get; }

        internal virtual float? Radius => null;

        public virtual bool OverlapPoint(Vector2 point) => Contains(bounds, point);

        public Vector2 ClosestPoint(Vector2 position)
        {
            if (OverlapPoint(position)) return position;
            if (Radius is float r)
            {
                return Center + (position - Center).normalized * r;
            }
            Bounds b = bounds;
            // For a rotated box this clamps to the world-aligned bounds, so the returned point can
            // lie outside the real box. Unity's ClosestPoint follows the collider's actual shape.
            return new Vector2(Mathf.Clamp(position.x, b.min.x, b.max.x), Mathf.Clamp(position.y, b.min.y, b.max.y));
        }

        internal static bool Contains(Bounds b, Vector2 p) =>
            p.x >= b.min.x && p.x <= b.max.x && p.y >= b.min.y && p.y <= b.max.y;

        internal static Bounds Box(Vector2 center, Vector2 size) => new Bounds(center, new Vector3(Math.Abs(size.x), Math.Abs(size.y), 0));
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1, 1);

        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                Vector3 half = new Vector3(size.x * s.x / 2, size.y * s.y / 2, 0);
                Quaternion r = transform.rotation;
                Vector3 a = r * half, b = r * new Vector3(half.x, -half.y, 0);
                return Box(Center, new Vector2(2 * Math.Max(Math.Abs(a.x), Math.Abs(b.x)), 2 * Math.Max(Math.Abs(a.y), Math.Abs(b.y))));
            }
        }

        /// <summary>Exact for a rotated box: the point is tested in the box's own space.</summary>
        public override bool OverlapPoint(Vector2 point)
        {
            Vector3 local = transform.InverseTransformPoint(point);
            return Math.Abs(local.x - offset.x) <= Math.Abs(size.x) / 2 + 1e-5f && Math.Abs(local.y - offset.y) <= Math.Abs(size.y) / 2 + 1e-5f;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;

        internal override float? Radius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
            }
        }

        public override Bounds bounds => Box(Center, new Vector2(2 * Radius.Value, 2 * Radius.Value));

        public override bool OverlapPoint(Vector2 point) => (point - Center).magnitude <= Radius.Value;
    }

    /// <summary>Taken as its bounds: the sprite's on the same object, else a unit box.</summary>
    public class PolygonCollider2D : Collider2D
    {
        public override Bounds bounds
        {
            get
            {
                SpriteRenderer r = GetComponent<SpriteRenderer>();
                if (r != null && r.sprite != null) return Box(Center, r.bounds.size);
                Vector3 s = transform.lossyScale;
                return Box(Center, new Vector2(s.x, s.y));
            }
        }
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
    }

    /// <summary>
    /// Holds only the collider. Unity's RaycastHit2D also reports the hit point, normal and
    /// distance, and converts to bool.
    /// </summary>
    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float angularVelocity { get; set; }
        public float mass { get; set; } = 1f;
        public float gravityScale { get; set; } = 1f;
        public bool isKinematic { get; set; }
        private Vector2 force;

        /// <summary>Degrees about z, read from and written to the transform.</summary>
        public float rotation
        {
            get
            {
                float z = transform.eulerAngles.z;
                // Reads the transform and wraps the angle into the range above -180 up to 180, so
                // 270 comes back as -90. Unity's Rigidbody2D.rotation keeps the body's own angle,
                // which can grow past 360.
                return z > 180 ? z - 360 : z;
            }
            // Writes the transform at once. In Unity, setting Rigidbody2D.rotation changes the
            // body, and the transform follows at the next physics step.
            set => transform.rotation = Quaternion.Euler(0, 0, value);
        }

        public void AddForce(Vector2 f) => AddForce(f, ForceMode2D.Force);

        public void AddForce(Vector2 f, ForceMode2D mode)
        {
            if (isKinematic) return;
            if (mode == ForceMode2D.Impulse) velocity += f / mass;
            else force += f;
        }

        internal bool Live => Alive(this) && gameObject.activeInHierarchy;

        internal void Integrate(float dt)
        {
            if (!isKinematic)
            {
                velocity += (Physics2D.gravity * gravityScale + force / mass) * dt;
            }
            force = Vector2.zero;
            Vector3 p = transform.position;
            transform.position = new Vector3(p.x + velocity.x * dt, p.y + velocity.y * dt, p.z);
            if (angularVelocity != 0)
            {
                rotation += angularVelocity * dt;
            }
        }
    }

    public static class Physics2D
    {
        public static Vector2 gravity { get; set; } = new Vector2(0, -9.81f);

        private const float Skin = 0.01f;
        private static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        private static List<Collider2D> LiveColliders() =>
            Engine.LiveObjects().SelectMany(o => o.GetComponents<Collider2D>()).Where(c => c.Live).ToList();

        public static Collider2D OverlapPoint(Vector2 point) => OverlapPointAll(point).FirstOrDefault();

        public static Collider2D[] OverlapPointAll(Vector2 point) => LiveColliders().Where(c => c.OverlapPoint(point)).ToArray();

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) =>
            LiveColliders().Where(c => (c.ClosestPoint(point) - point).magnitude <= radius).ToArray();

        /// <summary>A zero direction (a ray along the camera's axis) finds the collider at the origin.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            if (direction.magnitude < 1e-6f)
            {
                return new RaycastHit2D { collider = OverlapPoint(origin) };
            }
            Vector2 d = direction.normalized;
            RaycastHit2D best = default;
            float bestDistance = float.PositiveInfinity;
            foreach (Collider2D c in LiveColliders())
            {
                float? t = Enter(c, origin, d);
                if (t is float hit && hit < bestDistance)
                {
                    bestDistance = hit;
                    best = new RaycastHit2D { collider = c };
                }
            }
            return best;
        }

        private static float? Enter(Collider2D c, Vector2 o, Vector2 d)
        {
            if (c.OverlapPoint(o)) return 0f;
            if (c.Radius is float r)
            {
                Vector2 m = o - c.Center;
                float b = m.x * d.x + m.y * d.y, q = m.sqrMagnitude - r * r, disc = b * b - q;
                if (disc < 0) return null;
                float t = -b - (float)Math.Sqrt(disc);
                return t >= 0 ? t : (float?)null;
            }
            Bounds box = c.bounds;
            float tMin = 0, tMax = float.PositiveInfinity;
            for (int axis = 0; axis < 2; axis++)
            {
                float origin = axis == 0 ? o.x : o.y, dir = axis == 0 ? d.x : d.y;
                float lo = axis == 0 ? box.min.x : box.min.y, hi = axis == 0 ? box.max.x : box.max.y;
                if (Math.Abs(dir) < 1e-9f)
                {
                    if (origin < lo || origin > hi) return null;
                    continue;
                }
                float t1 = (lo - origin) / dir, t2 = (hi - origin) / dir;
                tMin = Math.Max(tMin, Math.Min(t1, t2));
                tMax = Math.Min(tMax, Math.Max(t1, t2));
            }
            return tMin <= tMax ? tMin : (float?)null;
        }

        private static bool Overlap(Collider2D a, Collider2D b, float skin)
        {
            if (a.Radius is float ra && b.Radius is float rb)
            {
                return (a.Center - b.Center).magnitude < ra + rb + skin;
            }
            if (a.Radius is float r1) return (b.ClosestPoint(a.Center) - a.Center).magnitude < r1 + skin;
            if (b.Radius is float r2) return (a.ClosestPoint(b.Center) - b.Center).magnitude < r2 + skin;
            Bounds x = a.bounds, y = b.bounds;
            // Two boxes are tested by their world-aligned bounds, so rotated boxes can count as
            // touching where Unity, testing the real shapes, finds a gap.
            return x.min.x < y.max.x + skin && y.min.x < x.max.x + skin && x.min.y < y.max.y + skin && y.min.y < x.max.y + skin;
        }

        /// <summary>Pushes a dynamic body out of a solid collider along the shorter axis.</summary>
        private static void Separate(Rigidbody2D body, Collider2D mine, Collider2D other)
        {
            Bounds x = mine.bounds, y = other.bounds;
            float left = x.max.x - y.min.x, right = y.max.x - x.min.x;
            float down = x.max.y - y.min.y, up = y.max.y - x.min.y;
            float pushX = left < right ? -left : right, pushY = down < up ? -down : up;
            if (Math.Min(left, right) <= 0 || Math.Min(down, up) <= 0) return;
            Vector3 p = body.transform.position;
            Vector2 v = body.velocity;
            if (Math.Abs(pushX) < Math.Abs(pushY))
            {
                body.transform.position = new Vector3(p.x + pushX, p.y, p.z);
                if (v.x * pushX < 0) body.velocity = new Vector2(0, v.y);
            }
            else
            {
                body.transform.position = new Vector3(p.x, p.y + pushY, p.z);
                if (v.y * pushY < 0) body.velocity = new Vector2(v.x, 0);
            }
        }

        internal static void Step(float dt)
        {
            var bodies = Engine.LiveObjects().SelectMany(o => o.GetComponents<Rigidbody2D>()).Where(b => b.Live).ToList();
            foreach (Rigidbody2D body in bodies) body.Integrate(dt);

            var colliders = LiveColliders().Select(c => (collider: c, body: c.attachedRigidbody)).ToList();
            var found = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    var (a, ba) = colliders[i];
                    var (b, bb) = colliders[j];
                    if (ba == null && bb == null || ba != null && ba == bb) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    bool solid = !trigger && (ba != null && !ba.isKinematic || bb != null && !bb.isKinematic);
                    if (!trigger && !solid) continue;
                    if (!Overlap(a, b, trigger ? 0 : Skin)) continue;
                    // Only a dynamic body meeting a static or kinematic collider is pushed out.
                    // Two overlapping dynamic bodies still get collision messages but stay
                    // overlapped, whereas Unity pushes dynamic bodies apart from each other too.
                    if (solid)
                    {
                        if (ba != null && !ba.isKinematic && (bb == null || bb.isKinematic)) Separate(ba, a, b);
                        else if (bb != null && !bb.isKinematic && (ba == null || ba.isKinematic)) Separate(bb, b, a);
                    }
                    found.Add((a, b));
                }
            }

            foreach (var pair in found.Where(p => !contacts.Contains(p))) Notify(pair, "Enter");
            foreach (var pair in contacts.Where(p => !found.Contains(p))) Notify(pair, "Exit");
            contacts = found;
        }

        private static void Notify((Collider2D a, Collider2D b) pair, string phase)
        {
            bool trigger = pair.a.isTrigger || pair.b.isTrigger;
            Send(pair.a, pair.b, trigger, phase);
            Send(pair.b, pair.a, trigger, phase);
        }

        private static void Send(Collider2D self, Collider2D other, bool trigger, string phase)
        {
            if (!Object.Alive(self) || !Object.Alive(self.gameObject)) return;
            var targets = new List<GameObject> { self.gameObject };
            Rigidbody2D body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject) targets.Add(body.gameObject);
            object argument = trigger ? (object)other : new Collision2D { collider = other };
            string message = (trigger ? "OnTrigger" : "OnCollision") + phase + "2D";
            foreach (GameObject go in targets)
            {
                foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
                {
                    if (go.activeInHierarchy) Messages.Send(mb, message, argument);
                }
            }
        }
    }
}
