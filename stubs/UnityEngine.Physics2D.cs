// Stand-in for the Unity engine's 2D physics (UnityEngine): plain boxes, gravity, push-out from
// colliders without a body, contact and trigger messages, and the three queries the scripts make.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        internal virtual Vector2 Extent => Vector2.zero;
        internal Vector2 Center => transform.position;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        /// <summary>
        /// The box stays axis-aligned and uses only the object's own localScale, ignoring rotation,
        /// offset and parent scale; Unity's box turns with the object and uses its lossy scale.
        /// </summary>
        internal override Vector2 Extent => new Vector2(size.x * Math.Abs(transform.localScale.x), size.y * Math.Abs(transform.localScale.y)) / 2;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        internal Vector2 force;
        public void AddForce(Vector2 force) => this.force += force;
    }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        internal static HashSet<(Collider2D, Collider2D, bool)> touching = new HashSet<(Collider2D, Collider2D, bool)>();

        static List<Collider2D> Colliders(int layerMask) => Engine.Live<Collider2D>().Where(c => c.enabled && (layerMask & 1 << c.gameObject.layer) != 0).ToList();
        static bool HasBody(Collider2D c) => c.GetComponent<Rigidbody2D>() != null;

        // One fixed step: bodies fall and move (mass 1), are pushed out of solid colliders that
        // have no body, then pairs that start or stop touching get their messages on both sides.
        internal static void Step()
        {
            float dt = Time.fixedDeltaTime;
            List<Collider2D> all = Colliders(~0);
            foreach (Rigidbody2D body in Engine.Live<Rigidbody2D>())
            {
                body.velocity += (new Vector2(0, -9.81f) * body.gravityScale + body.force) * dt;
                body.force = Vector2.zero;
                body.transform.position += (Vector3)(body.velocity * dt);
                Collider2D own = body.GetComponent<Collider2D>();
                // Only colliders without a body push a body out, so two bodies pass through each
                // other; Unity separates colliding dynamic bodies.
                if (own && own.enabled && !own.isTrigger)
                    foreach (Collider2D wall in all.Where(c => !c.isTrigger && !HasBody(c)))
                        PushOut(body, own, wall);
            }
            var now = new HashSet<(Collider2D, Collider2D, bool)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    Vector2 d = a.Center - b.Center, e = a.Extent + b.Extent;
                    if (a.gameObject != b.gameObject && (HasBody(a) || HasBody(b)) && Math.Abs(d.x) <= e.x + 0.01f && Math.Abs(d.y) <= e.y + 0.01f)
                        now.Add((a, b, !a.isTrigger && !b.isTrigger));
                }
            foreach (var (a, b, solid) in now.Except(touching).ToList())
                if (solid)
                {
                    Tell(a, "OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject });
                    Tell(b, "OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject });
                }
                else
                {
                    Tell(a, "OnTriggerEnter2D", b);
                    Tell(b, "OnTriggerEnter2D", a);
                }
            // Only solid pairs get an exit message; a trigger pair that parts gets none, unlike
            // Unity, which sends OnTriggerExit2D.
            foreach (var (a, b, solid) in touching.Except(now).Where(p => p.Item3).ToList())
            {
                Tell(a, "OnCollisionExit2D", new Collision2D { gameObject = b.gameObject });
                Tell(b, "OnCollisionExit2D", new Collision2D { gameObject = a.gameObject });
            }
            touching = now;
        }

        static void Tell(Collider2D to, string message, object other)
        {
            if (to && !to.gameObject.doomed)
                foreach (MonoBehaviour m in to.gameObject.components.OfType<MonoBehaviour>().ToList())
                    Engine.Send(m, message, other);
        }

        static void PushOut(Rigidbody2D body, Collider2D own, Collider2D wall)
        {
            Vector2 d = own.Center - wall.Center, e = own.Extent + wall.Extent;
            float x = e.x - Math.Abs(d.x), y = e.y - Math.Abs(d.y);
            if (x <= 0 || y <= 0)
                return;
            if (x < y)
            {
                body.transform.position += new Vector3(d.x < 0 ? -x : x, 0);
                if (body.velocity.x * d.x < 0)
                    body.velocity.x = 0;
            }
            else
            {
                body.transform.position += new Vector3(0, d.y < 0 ? -y : y);
                if (body.velocity.y * d.y < 0)
                    body.velocity.y = 0;
            }
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask) => Colliders(layerMask).Where(c =>
        {
            Vector2 d = c.Center - point, e = c.Extent;
            float x = Math.Max(Math.Abs(d.x) - e.x, 0), y = Math.Max(Math.Abs(d.y) - e.y, 0);
            return x * x + y * y <= radius * radius;
        }).ToArray();

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) => OverlapCircleAll(point, radius, layerMask).FirstOrDefault();

        // The nearest collider that a box of the given size meets moving from origin along direction.
        public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance, int layerMask)
        {
            // The angle is ignored, so the box never turns, unlike Unity, which rotates it by
            // angle degrees; the hit carries only the collider.
            var hit = new RaycastHit2D();
            Vector2 dir = direction.normalized;
            foreach (Collider2D c in Colliders(layerMask))
            {
                Vector2 o = origin - c.Center, e = c.Extent + size / 2;
                float near = 0, far = distance;
                if (Slab(o.x, dir.x, e.x, ref near, ref far) && Slab(o.y, dir.y, e.y, ref near, ref far))
                {
                    hit.collider = c;
                    distance = near;
                }
            }
            return hit;
        }

        static bool Slab(float offset, float dir, float extent, ref float near, ref float far)
        {
            if (dir == 0)
                return Math.Abs(offset) <= extent;
            float t1 = (-extent - offset) / dir, t2 = (extent - offset) / dir;
            near = Math.Max(near, Math.Min(t1, t2));
            far = Math.Min(far, Math.Max(t1, t2));
            return near <= far;
        }
    }
}
