// Stand-in for Unity's 2D physics: axis-aligned BoxCollider2D, raycasts, Rigidbody2D moved each fixed
// step, and OnCollisionEnter2D when a body's box first touches another (no collision response).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    public class BoxCollider2D : Behaviour
    {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;

        // The world box: centre at position + offset, size times the absolute lossy scale.
        internal void Bounds(out Vector2 min, out Vector2 max)
        {
            Vector3 s = transform.lossyScale;
            Vector2 half = new Vector2(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y)) / 2;
            Vector2 centre = (Vector2)transform.position + offset;
            min = centre - half; max = centre + half;
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1, gravityScale = 1;
        internal Vector2 force;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (mode == ForceMode2D.Impulse) velocity += force / mass;
            else this.force += force;
        }
    }

    /// <summary>
    /// Has no conversion to bool. Unity's RaycastHit2D converts to true when collider is set. A
    /// miss here is the default struct, with a null collider and zero distance.
    /// </summary>
    public struct RaycastHit2D
    {
        public Vector2 point, normal;
        public float distance;
        public Transform transform;
        public BoxCollider2D collider;
    }

    public class Collision2D
    {
        public Transform transform;
        public GameObject gameObject;
        public BoxCollider2D collider;
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        static List<BoxCollider2D> Boxes() =>
            Engine.ActiveObjects().SelectMany(g => g.components.OfType<BoxCollider2D>()).Where(c => !c.destroyed && c.enabled).ToList();

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) =>
            RaycastAll(origin, direction, distance).FirstOrDefault();

        /// <summary>Hits along the ray, nearest first; boxes the ray starts inside are ignored.</summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance)
        {
            // A ray starting inside a box gets a negative enter and is dropped. Unity, with
            // queriesStartInColliders at its default, reports such a box at distance zero.
            Vector2 d = direction.normalized;
            var hits = new List<RaycastHit2D>();
            if (distance <= 0 || d == Vector2.zero) return hits.ToArray();
            foreach (var box in Boxes())
            {
                box.Bounds(out Vector2 min, out Vector2 max);
                float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
                Vector2 normal = Vector2.zero;
                if (!Slab(origin.x, d.x, min.x, max.x, new Vector2(1, 0), ref enter, ref exit, ref normal)
                    || !Slab(origin.y, d.y, min.y, max.y, new Vector2(0, 1), ref enter, ref exit, ref normal)
                    || enter < 0 || enter > exit || enter > distance) continue;
                hits.Add(new RaycastHit2D { point = origin + d * enter, normal = normal, distance = enter, transform = box.transform, collider = box });
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        // Narrows [enter, exit] to where the ray is between min and max on one axis; the face entered
        // last gives the normal.
        static bool Slab(float o, float d, float min, float max, Vector2 axis, ref float enter, ref float exit, ref Vector2 normal)
        {
            if (d == 0) return o >= min && o <= max;
            float t1 = (min - o) / d, t2 = (max - o) / d;
            if (t1 > t2) (t1, t2) = (t2, t1);
            if (t1 > enter) { enter = t1; normal = d > 0 ? -axis : axis; }
            exit = Math.Min(exit, t2);
            return true;
        }

        /// <summary>One fixed step: moves the bodies, then reports boxes that started touching.</summary>
        internal static void Step()
        {
            float dt = Time.fixedDeltaTime;
            var bodies = Engine.ActiveObjects().SelectMany(g => g.components.OfType<Rigidbody2D>()).Where(b => !b.destroyed).ToList();
            foreach (var b in bodies)
            {
                b.velocity += (gravity * b.gravityScale + b.force / b.mass) * dt;
                b.transform.position += (Vector3)(b.velocity * dt);
                b.force = Vector2.zero;
            }
            var boxes = Boxes();
            var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            var enters = new List<(BoxCollider2D, BoxCollider2D)>();
            foreach (var b in bodies)
            {
                var own = boxes.FirstOrDefault(c => c.gameObject == b.gameObject);
                if (own == null) continue;
                foreach (var other in boxes)
                {
                    if (Within(other.transform, b.transform) || Within(b.transform, other.transform) || !Overlap(own, other) || now.Contains((other, own))) continue;
                    now.Add((own, other));
                    if (!touching.Contains((own, other)) && !touching.Contains((other, own))) enters.Add((own, other));
                }
            }
            touching = now;
            foreach (var (a, o) in enters) { Notify(a, o); Notify(o, a); }
        }

        static bool Within(Transform t, Transform root) => t == root || (t.parent && Within(t.parent, root));

        static bool Overlap(BoxCollider2D a, BoxCollider2D b)
        {
            a.Bounds(out Vector2 amin, out Vector2 amax);
            b.Bounds(out Vector2 bmin, out Vector2 bmax);
            return amin.x < bmax.x && bmin.x < amax.x && amin.y < bmax.y && bmin.y < amax.y;
        }

        // Tells the scripts on self's object that it hit other's, also when it is to be destroyed at
        // the frame's end, as Unity does.
        static void Notify(BoxCollider2D self, BoxCollider2D other)
        {
            if (!self || !self.gameObject.activeInHierarchy) return;
            var collision = new Collision2D { transform = other.transform, gameObject = other.gameObject, collider = other };
            // Only enabled scripts are told here. Unity also sends collision messages to disabled
            // MonoBehaviours.
            foreach (var mb in self.gameObject.components.OfType<MonoBehaviour>().Where(m => !m.destroyed && m.enabled).ToList())
                Engine.Send(mb, "OnCollisionEnter2D", collision);
        }
    }
}
