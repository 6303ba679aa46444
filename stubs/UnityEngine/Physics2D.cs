// Stand-in for the Unity engine's 2D physics (no Unity code, no simulation): bodies, box colliders, contact messages, queries.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool isKinematic;
        public float mass = 1;

        /// <summary>
        /// The velocity changes at once by force / mass here, as with Unity's ForceMode2D.Impulse,
        /// while Unity's default Force mode applies the force across the physics step and has no
        /// effect on a kinematic body; isKinematic is not checked here.
        /// </summary>
        public void AddForce(Vector2 force) => velocity += force / mass;
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;

        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody2D body = t.GetComponent<Rigidbody2D>();
                    if (body != null)
                    {
                        return body;
                    }
                }
                return null;
            }
        }

        internal abstract void Box(out Vector2 min, out Vector2 max);
    }

    // An axis-aligned box from the world position and the scale; rotation is ignored.
    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        public Vector2 offset;

        internal override void Box(out Vector2 min, out Vector2 max)
        {
            Vector3 s = transform.lossyScale;
            Vector2 center = (Vector2)transform.position + new Vector2(offset.x * s.x, offset.y * s.y);
            Vector2 half = new Vector2(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y)) / 2;
            min = center - half;
            max = center + half;
        }
    }

    public sealed class Collision2D
    {
        public Collider2D collider;
        public Rigidbody2D rigidbody;
        public Vector2 relativeVelocity;
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public float distance;
        public Transform transform => collider != null ? collider.transform : null;

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        internal static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        static List<Collider2D> Colliders(int layerMask)
        {
            return Host.objects.Where(g => g.live && (layerMask & (1 << g.layer)) != 0)
                .SelectMany(g => g.components).OfType<Collider2D>().Where(c => c.enabled).ToList();
        }

        static bool Overlap(Vector2 amin, Vector2 amax, Vector2 bmin, Vector2 bmax) => amin.x <= bmax.x && bmin.x <= amax.x && amin.y <= bmax.y && bmin.y <= amax.y;

        // After FixedUpdate: an enter message for each pair that touches now and did not last frame.
        internal static void Contacts()
        {
            List<Collider2D> all = Colliders(-1);
            var boxes = new (Vector2 min, Vector2 max, Rigidbody2D body)[all.Count];
            for (int i = 0; i < all.Count; i++)
            {
                all[i].Box(out boxes[i].min, out boxes[i].max);
                boxes[i].body = all[i].attachedRigidbody;
            }
            var now = new HashSet<(Collider2D, Collider2D)>();
            var entered = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    // isKinematic is not looked at here, so a kinematic body touching a collider
                    // with no body still gets OnCollisionEnter2D, which Unity by default does not
                    // send for that pair.
                    if (a.gameObject == b.gameObject || (boxes[i].body == null && boxes[j].body == null) || boxes[i].body == boxes[j].body
                        || !Overlap(boxes[i].min, boxes[i].max, boxes[j].min, boxes[j].max))
                    {
                        continue;
                    }
                    now.Add((a, b));
                    if (!touching.Contains((a, b)) && !touching.Contains((b, a)))
                    {
                        entered.Add((a, b));
                    }
                }
            }
            touching = now;
            foreach ((Collider2D a, Collider2D b) in entered)
            {
                if (a.isTrigger || b.isTrigger)
                {
                    Host.Send(a.gameObject, "OnTriggerEnter2D", b);
                    Host.Send(b.gameObject, "OnTriggerEnter2D", a);
                }
                else
                {
                    Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    Vector2 va = ra != null ? ra.velocity : Vector2.zero, vb = rb != null ? rb.velocity : Vector2.zero;
                    Host.Send(a.gameObject, "OnCollisionEnter2D", new Collision2D { collider = b, rigidbody = rb, relativeVelocity = vb - va });
                    Host.Send(b.gameObject, "OnCollisionEnter2D", new Collision2D { collider = a, rigidbody = ra, relativeVelocity = va - vb });
                }
            }
        }

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = DefaultRaycastLayers)
        {
            foreach (Collider2D c in Colliders(layerMask))
            {
                c.Box(out Vector2 min, out Vector2 max);
                Vector2 near = new Vector2(Mathf.Clamp(point.x, min.x, max.x), Mathf.Clamp(point.y, min.y, max.y));
                if ((near - point).sqrMagnitude <= radius * radius)
                {
                    return c;
                }
            }
            return null;
        }

        // A collider that holds the origin is hit at distance 0, else the nearest along the ray.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            Vector2 d = direction.normalized;
            RaycastHit2D best = default;
            foreach (Collider2D c in Colliders(layerMask))
            {
                c.Box(out Vector2 min, out Vector2 max);
                float near = 0, far = distance;
                if (Slab(origin.x, d.x, min.x, max.x, ref near, ref far) && Slab(origin.y, d.y, min.y, max.y, ref near, ref far)
                    && (best.collider == null || near < best.distance))
                {
                    best = new RaycastHit2D { collider = c, distance = near, point = origin + d * near };
                }
            }
            return best;
        }

        static bool Slab(float o, float d, float min, float max, ref float near, ref float far)
        {
            if (Math.Abs(d) < 1e-9f)
            {
                return o >= min && o <= max;
            }
            float t0 = (min - o) / d, t1 = (max - o) / d;
            near = Math.Max(near, Math.Min(t0, t1));
            far = Math.Min(far, Math.Max(t0, t1));
            return near <= far;
        }
    }
}
