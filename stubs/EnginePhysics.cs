// Stand-in for Unity's 2D physics: box colliders as axis-aligned boxes, trigger and collision enter
// messages after each fixed step, and linecasts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }
        /// <summary>
        /// Any collider that is not a box is a zero-size rect at its position here, unlike Unity's
        /// circle, polygon and other shapes.
        /// </summary>
        internal virtual Rect Bounds() { var p = transform.position; return new Rect(p.x, p.y, 0, 0); }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        public Vector2 offset;
        internal override Rect Bounds()
        {
            var s = transform.lossyScale;
            var c = transform.position + Vector3.Scale(s, offset);
            float w = Math.Abs(size.x * s.x), h = Math.Abs(size.y * s.y);
            return new Rect(c.x - w / 2, c.y - h / 2, w, h);
        }
    }

    public class Rigidbody2D : Component
    {
        /// <summary>
        /// This moves the transform at once; Unity moves the body during the next physics step.
        /// </summary>
        public void MovePosition(Vector2 position) { transform.position = new Vector3(position.x, position.y, transform.position.z); }
    }

    public class Collision2D
    {
        public Collider2D collider;
        public Transform transform { get { return collider.transform; } }
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public float distance;
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public static class Physics2D
    {
        internal static readonly HashSet<Tuple<Collider2D, Collider2D>> contacts = new HashSet<Tuple<Collider2D, Collider2D>>();

        static bool Overlap(Rect a, Rect b)
        {
            return a.x < b.x + b.width && b.x < a.x + a.width && a.y < b.y + b.height && b.y < a.y + a.height;
        }

        internal static void Step()
        {
            var all = Engine.Active<Collider2D>().Where(c => c.enabled).ToList();
            var now = new HashSet<Tuple<Collider2D, Collider2D>>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if ((ra == null && rb == null) || ra == rb || !Overlap(a.Bounds(), b.Bounds())) continue;
                    var key = Tuple.Create(a, b);
                    now.Add(key);
                    if (contacts.Contains(key)) continue;
                    if (a.isTrigger || b.isTrigger)
                    {
                        Engine.SendMessage(a.gameObject, "OnTriggerEnter2D", b);
                        Engine.SendMessage(b.gameObject, "OnTriggerEnter2D", a);
                    }
                    else
                    {
                        Engine.SendMessage(a.gameObject, "OnCollisionEnter2D", new Collision2D { collider = b });
                        Engine.SendMessage(b.gameObject, "OnCollisionEnter2D", new Collision2D { collider = a });
                    }
                }
            // Only new pairs send messages, and pairs that stay or separate send nothing, where
            // Unity also sends the Stay2D and Exit2D messages.
            contacts.Clear();
            contacts.UnionWith(now);
        }

        /// <summary>Colliders of the mask's layers on the segment, nearest first.</summary>
        public static int LinecastNonAlloc(Vector2 start, Vector2 end, RaycastHit2D[] results, int layerMask = ~4)
        {
            var hits = new List<RaycastHit2D>();
            var d = end - start;
            foreach (var c in Engine.Active<Collider2D>())
            {
                if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                var r = c.Bounds();
                float t0 = 0, t1 = 1;
                if (!Clip(start.x, d.x, r.x, r.x + r.width, ref t0, ref t1) || !Clip(start.y, d.y, r.y, r.y + r.height, ref t0, ref t1)) continue;
                hits.Add(new RaycastHit2D { collider = c, point = start + d * t0, distance = t0 * (float)Math.Sqrt(d.x * d.x + d.y * d.y) });
            }
            int n = 0;
            foreach (var h in hits.OrderBy(h => h.distance)) { if (n == results.Length) break; results[n++] = h; }
            return n;
        }

        static bool Clip(float p, float d, float min, float max, ref float t0, ref float t1)
        {
            if (Math.Abs(d) < 1e-9) return p >= min && p <= max;
            float a = (min - p) / d, b = (max - p) / d;
            if (a > b) { var x = a; a = b; b = x; }
            t0 = Math.Max(t0, a); t1 = Math.Min(t1, b);
            return t0 <= t1;
        }
    }
}
