// Stand-in for Unity 4's 2D physics (Rigidbody2D, the colliders, Physics2D, Collision2D), written
// from what this project's scripts call; not Unity's code. Shapes are circles and boxes centred on
// their object, scaled by its world scale; rotation is not applied.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;

        // Half extents of the box, or the radius in x for a circle; false when the scale is zero.
        internal virtual bool Shape(out Vector2 centre, out Vector2 half, out bool circle)
        {
            centre = transform.position; half = Vector2.zero; circle = false;
            return false;
        }

        internal bool Contains(Vector2 p)
        {
            Vector2 c, h; bool circle;
            if (!Shape(out c, out h, out circle)) return false;
            return circle ? Vector2.Distance(c, p) <= h.x : Mathf.Abs(p.x - c.x) <= h.x && Mathf.Abs(p.y - c.y) <= h.y;
        }

        internal bool Overlaps(Collider2D other)
        {
            Vector2 c1, h1, c2, h2; bool r1, r2;
            if (!Shape(out c1, out h1, out r1) || !other.Shape(out c2, out h2, out r2)) return false;
            if (r1 && r2) return Vector2.Distance(c1, c2) <= h1.x + h2.x;
            if (!r1 && !r2) return Mathf.Abs(c1.x - c2.x) <= h1.x + h2.x && Mathf.Abs(c1.y - c2.y) <= h1.y + h2.y;
            if (r1) { Vector2 t = c1; c1 = c2; c2 = t; t = h1; h1 = h2; h2 = t; }
            Vector2 nearest = new Vector2(Mathf.Clamp(c2.x, c1.x - h1.x, c1.x + h1.x), Mathf.Clamp(c2.y, c1.y - h1.y, c1.y + h1.y));
            return Vector2.Distance(nearest, c2) <= h2.x;
        }

        internal Vector2 Scale()
        {
            Vector3 s = transform.lossyScale;
            return new Vector2(Mathf.Abs(s.x), Mathf.Abs(s.y));
        }
    }

    public sealed class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override bool Shape(out Vector2 centre, out Vector2 half, out bool circle)
        {
            Vector2 s = Scale();
            centre = transform.position; circle = true;
            half = new Vector2(radius * Mathf.Max(s.x, s.y), 0);
            return s.x > 0 && s.y > 0;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override bool Shape(out Vector2 centre, out Vector2 half, out bool circle)
        {
            Vector2 s = Scale();
            centre = transform.position; circle = false;
            half = new Vector2(size.x * s.x / 2, size.y * s.y / 2);
            return s.x > 0 && s.y > 0;
        }
    }

    /// <summary>Taken as the box around its points.</summary>
    public sealed class PolygonCollider2D : Collider2D
    {
        public Vector2[] points = { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, 0.5f) };
        internal override bool Shape(out Vector2 centre, out Vector2 half, out bool circle)
        {
            Vector2 s = Scale();
            float minX = points.Min(p => p.x), maxX = points.Max(p => p.x), minY = points.Min(p => p.y), maxY = points.Max(p => p.y);
            centre = (Vector3)transform.position + new Vector3((minX + maxX) / 2 * s.x, (minY + maxY) / 2 * s.y);
            half = new Vector2((maxX - minX) * s.x / 2, (maxY - minY) * s.y / 2);
            circle = false;
            return s.x > 0 && s.y > 0;
        }
    }

    public struct ContactPoint2D
    {
        public Vector2 point;
    }

    public sealed class Collision2D
    {
        public GameObject gameObject { get; internal set; }
        public ContactPoint2D[] contacts { get; internal set; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
    }

    public static class Physics2D
    {
        static readonly bool[,] ignored = new bool[32, 32];
        internal static readonly HashSet<KeyValuePair<Collider2D, Collider2D>> contacts = new HashSet<KeyValuePair<Collider2D, Collider2D>>();

        internal static void Reset()
        {
            System.Array.Clear(ignored, 0, ignored.Length);
            contacts.Clear();
        }

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            ignored[layer1, layer2] = ignored[layer2, layer1] = ignore;
        }

        /// <summary>Only a point query is served (direction zero): the newest enabled collider under the point.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            return new RaycastHit2D { collider = Active().LastOrDefault(c => c.Contains(origin)) };
        }

        static List<Collider2D> Active()
        {
            return Runner.Live<Collider2D>().ToList();
        }

        /// <summary>Moves bodies by their velocity, then sends the collision and trigger messages.</summary>
        internal static void Step()
        {
            // Bodies only move by their velocity: no gravity, mass or drag, and overlapping
            // colliders are not pushed apart, unlike Unity's 2D physics.
            foreach (Rigidbody2D body in Runner.components.OfType<Rigidbody2D>().Where(b => b.gameObject.activeInHierarchy).ToList())
                body.transform.position += (Vector3)body.velocity * Time.deltaTime;
            List<Collider2D> active = Active();
            contacts.RemoveWhere(p => !active.Contains(p.Key) || !active.Contains(p.Value));
            for (int i = 0; i < active.Count; i++)
                for (int j = i + 1; j < active.Count; j++)
                {
                    Collider2D a = active[i], b = active[j];
                    if (a.gameObject == b.gameObject || ignored[a.gameObject.layer, b.gameObject.layer]) continue;
                    KeyValuePair<Collider2D, Collider2D> pair = new KeyValuePair<Collider2D, Collider2D>(a, b);
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (a.Overlaps(b))
                    {
                        bool first = contacts.Add(pair);
                        // A trigger overlap sends OnTriggerStay2D on every step, including the
                        // first, and never OnTriggerEnter2D; solid contacts get only
                        // OnCollisionEnter2D, never OnCollisionStay2D or OnCollisionExit2D, all of
                        // which Unity sends.
                        if (trigger)
                        {
                            a.gameObject.SendMessage("OnTriggerStay2D", b, SendMessageOptions.DontRequireReceiver);
                            b.gameObject.SendMessage("OnTriggerStay2D", a, SendMessageOptions.DontRequireReceiver);
                        }
                        else if (first)
                        {
                            ContactPoint2D[] point = { new ContactPoint2D { point = (a.transform.position + b.transform.position) / 2 } };
                            a.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject, contacts = point }, SendMessageOptions.DontRequireReceiver);
                            b.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject, contacts = point }, SendMessageOptions.DontRequireReceiver);
                        }
                    }
                    else if (contacts.Remove(pair) && trigger)
                    {
                        a.gameObject.SendMessage("OnTriggerExit2D", b, SendMessageOptions.DontRequireReceiver);
                        b.gameObject.SendMessage("OnTriggerExit2D", a, SendMessageOptions.DontRequireReceiver);
                    }
                }
        }
    }
}
