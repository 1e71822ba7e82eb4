// Stand-in for the Unity engine (UnityEngine): 2D physics on axis-aligned boxes. Only what this
// project calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force = 0,
        Acceleration = 5,
        Impulse = 1,
        VelocityChange = 2
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1f;

        /// <summary>Applies the force over one fixed step at once.</summary>
        public void AddForce(Vector2 force) { velocity += force / mass * Time.fixedDeltaTime; }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        internal virtual Vector2 extents { get { return Vector2.zero; } }
        internal Vector2 Centre { get { return transform.position; } }

        internal bool Overlaps(Vector2 centre, Collider2D other)
        {
            Vector2 reach = extents + other.extents;
            return Math.Abs(centre.x - other.Centre.x) < reach.x && Math.Abs(centre.y - other.Centre.y) < reach.y;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override Vector2 extents { get { return size * 0.5f; } }
    }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
    }

    public struct RaycastHit2D
    {
        public Vector2 point;
        public float distance;
        public Collider2D collider;
    }

    public struct LayerMask
    {
        static readonly List<string> names = new List<string> { "Default" };

        /// <summary>Each name has a number of its own; a new name takes the next free one.</summary>
        public static int NameToLayer(string layerName)
        {
            // A name that is not yet defined is added and gets the next number in this stub,
            // unlike Unity, which returns -1 for an undefined layer name.
            if (!names.Contains(layerName)) names.Add(layerName);
            return names.IndexOf(layerName);
        }
    }

    public static class Physics2D
    {
        internal static readonly HashSet<(GameObject, GameObject)> contacts = new HashSet<(GameObject, GameObject)>();
        internal static readonly HashSet<(GameObject, GameObject)> triggers = new HashSet<(GameObject, GameObject)>();

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            return Cast(origin, direction, distance, layerMask).FirstOrDefault();
        }

        public static int RaycastNonAlloc(Vector2 origin, Vector2 direction, RaycastHit2D[] results, float distance, int layerMask)
        {
            List<RaycastHit2D> hits = Cast(origin, direction, distance, layerMask).Take(results.Length).ToList();
            hits.CopyTo(results);
            return hits.Count;
        }

        /// <summary>The first collider of the masked layers that lies within radius of point.</summary>
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
        {
            return Colliders(layerMask).FirstOrDefault(c =>
            {
                Vector2 d = point - c.Centre;
                Vector2 e = c.extents;
                Vector2 gap = new Vector2(Math.Max(Math.Abs(d.x) - e.x, 0), Math.Max(Math.Abs(d.y) - e.y, 0));
                return gap.sqrMagnitude < radius * radius;
            });
        }

        static IEnumerable<Collider2D> Colliders(int layerMask = ~0)
        {
            return Host.objects.Where(o => o.activeInHierarchy && (layerMask & (1 << o.layer)) != 0)
                               .SelectMany(o => o.components.OfType<Collider2D>()).Where(c => c.enabled);
        }

        /// <summary>The hits of a ray on the boxes of the masked layers, nearest first.</summary>
        static IEnumerable<RaycastHit2D> Cast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            Vector2 dir = direction.normalized;
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            foreach (Collider2D c in Colliders(layerMask))
            {
                Vector2 lo = c.Centre - c.extents - origin, hi = c.Centre + c.extents - origin;
                float near = float.NegativeInfinity, far = float.PositiveInfinity;
                bool missed = !Slab(lo.x, hi.x, dir.x, ref near, ref far) | !Slab(lo.y, hi.y, dir.y, ref near, ref far);
                float t = Math.Max(near, 0);
                if (!missed && far >= t && t <= distance)
                {
                    hits.Add(new RaycastHit2D { point = origin + dir * t, distance = t, collider = c });
                }
            }
            return hits.OrderBy(h => h.distance);
        }

        static bool Slab(float lo, float hi, float d, ref float near, ref float far)
        {
            if (d == 0) return lo <= 0 && hi >= 0;
            near = Math.Max(near, Math.Min(lo / d, hi / d));
            far = Math.Min(far, Math.Max(lo / d, hi / d));
            return true;
        }

        /// <summary>
        /// Moves every body by velocity times deltaTime unless the move would overlap a solid
        /// collider, then sends the collision and trigger messages.
        /// </summary>
        internal static void Step(float deltaTime)
        {
            HashSet<(GameObject, GameObject)> touching = new HashSet<(GameObject, GameObject)>();
            HashSet<(GameObject, GameObject)> inside = new HashSet<(GameObject, GameObject)>();
            List<Collider2D> all = Colliders().ToList();
            foreach (Rigidbody2D body in Host.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Rigidbody2D>()).Where(b => b != null).ToList())
            {
                Collider2D own = body.GetComponent<Collider2D>();
                Vector3 to = body.transform.position + (Vector3)(body.velocity * deltaTime);
                List<Collider2D> blocking = own == null || body.velocity.sqrMagnitude == 0 ? new List<Collider2D>()
                    : all.Where(c => c != own && !c.isTrigger && own.Overlaps(to, c)).ToList();
                // A move that would overlap a solid collider is dropped whole in this stub, so the
                // body stays put, unlike Unity, which moves it up to the contact and lets it
                // slide.
                if (blocking.Count == 0) body.transform.position = to;
                foreach (Collider2D c in blocking) touching.Add(Pair(body.gameObject, c.gameObject));
                if (own == null) continue;
                foreach (Collider2D c in all.Where(c => c != own && c.isTrigger && own.Overlaps(own.Centre, c)))
                {
                    inside.Add(Pair(body.gameObject, c.gameObject));
                }
            }
            foreach ((GameObject a, GameObject b) in touching)
            {
                string message = contacts.Contains((a, b)) ? "OnCollisionStay2D" : "OnCollisionEnter2D";
                Host.SendToAll(a, message, new Collision2D { gameObject = b });
                Host.SendToAll(b, message, new Collision2D { gameObject = a });
            }
            // This stub sends only the collision enter and stay messages and the trigger enter
            // message; Unity also sends OnCollisionExit2D, OnTriggerStay2D and OnTriggerExit2D.
            foreach ((GameObject a, GameObject b) in inside.Where(p => !triggers.Contains(p)))
            {
                Host.SendToAll(a, "OnTriggerEnter2D", b.GetComponent<Collider2D>());
                Host.SendToAll(b, "OnTriggerEnter2D", a.GetComponent<Collider2D>());
            }
            contacts.Clear();
            contacts.UnionWith(touching);
            triggers.Clear();
            triggers.UnionWith(inside);
        }

        static (GameObject, GameObject) Pair(GameObject a, GameObject b) { return a.id < b.id ? (a, b) : (b, a); }
    }
}
