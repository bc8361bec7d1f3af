// Part of a plain stand-in for the Unity engine: 2D physics with axis-aligned boxes (no rotation).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        internal const float Eps = 1e-4f;
        static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>(), triggers = new HashSet<(Collider2D, Collider2D)>();

        static readonly HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();

        /// <summary>The layer collision matrix of the project's settings.</summary>
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (ignore)
            {
                ignoredLayers.Add((layer1, layer2));
                ignoredLayers.Add((layer2, layer1));
            }
            else
            {
                ignoredLayers.Remove((layer1, layer2));
                ignoredLayers.Remove((layer2, layer1));
            }
        }

        static bool Ignored(Collider2D a, Collider2D b) => ignoredLayers.Contains((a.gameObject.layer, b.gameObject.layer));

        static bool Has(HashSet<(Collider2D, Collider2D)> set, Collider2D a, Collider2D b) => set.Contains((a, b)) || set.Contains((b, a));

        // e > 0: overlap or touch within e; e < 0: overlap deeper than -e.
        internal static bool Hit(Bounds a, Bounds b, float e) =>
            a.min.x < b.max.x + e && b.min.x < a.max.x + e && a.min.y < b.max.y + e && b.min.y < a.max.y + e;

        static void Live(List<Collider2D> cols, List<Rigidbody2D> rbs)
        {
            foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
            {
                if (!c.enabled) continue;
                Rigidbody2D rb = c.attachedRigidbody;
                if (rb != null && !rb.simulated) continue;
                cols.Add(c);
                rbs.Add(rb);
            }
        }

        public static Collider2D[] OverlapPointAll(Vector2 point)
        {
            List<Collider2D> cols = new List<Collider2D>(), found = new List<Collider2D>();
            Live(cols, new List<Rigidbody2D>());
            foreach (Collider2D c in cols)
            {
                Bounds b = c.bounds;
                if (point.x >= b.min.x && point.x <= b.max.x && point.y >= b.min.y && point.y <= b.max.y) found.Add(c);
            }
            return found.ToArray();
        }

        /// <summary>
        /// Sends only OnCollisionEnter2D, OnTriggerEnter2D and OnTriggerExit2D; Unity also sends
        /// the Stay messages and OnCollisionExit2D.
        /// </summary>
        public static void Simulate(float step)
        {
            List<Collider2D> cols = new List<Collider2D>();
            List<Rigidbody2D> rbs = new List<Rigidbody2D>();
            Live(cols, rbs);
            List<(GameObject, string, object)> events = new List<(GameObject, string, object)>();

            foreach (Rigidbody2D rb in Object.FindObjectsOfType<Rigidbody2D>())
            {
                if (!rb.simulated) continue;
                Vector2 d;
                if (rb.target.HasValue)
                {
                    d = rb.target.Value - rb.position;
                    rb.target = null;
                }
                else
                {
                    if (!rb.isKinematic) rb.velocity += gravity * rb.gravityScale * step;
                    d = rb.velocity * step;
                }
                for (int ax = 0; ax < 2; ax++)
                {
                    float m = ax == 0 ? d.x : d.y;
                    if (m == 0) continue;
                    rb.transform.position += ax == 0 ? new Vector3(m, 0, 0) : new Vector3(0, m, 0);
                    if (rb.isKinematic) continue;
                    for (int i = 0; i < cols.Count; i++)
                    {
                        if (cols[i].isTrigger || !ReferenceEquals(rbs[i], rb)) continue;
                        for (int j = 0; j < cols.Count; j++)
                        {
                            if (cols[j].isTrigger || ReferenceEquals(rbs[j], rb) || Ignored(cols[i], cols[j])) continue;
                            Bounds a = cols[i].bounds, b = cols[j].bounds;
                            if (!Hit(a, b, -Eps)) continue;
                            float s = ax == 0 ? (m > 0 ? b.min.x - a.max.x : b.max.x - a.min.x) : (m > 0 ? b.min.y - a.max.y : b.max.y - a.min.y);
                            rb.transform.position += ax == 0 ? new Vector3(s, 0, 0) : new Vector3(0, s, 0);
                            Rigidbody2D other = rbs[j];
                            Vector2 rel = rb.velocity - (other != null ? other.velocity : Vector2.zero), v = rb.velocity;
                            // A blocked body just loses its speed along that axis and the other
                            // body is not pushed, with no bounce, friction or sharing by mass,
                            // unlike Unity's solver.
                            if (ax == 0) v.x = 0; else v.y = 0;
                            rb.velocity = v;
                            if (Has(contacts, cols[i], cols[j])) continue;
                            contacts.Add((cols[i], cols[j]));
                            Collision2D mine = new Collision2D { collider = cols[j], otherCollider = cols[i], rigidbody = other, relativeVelocity = rel };
                            events.Add((cols[i].gameObject, "OnCollisionEnter2D", mine));
                            if (rb.gameObject != cols[i].gameObject) events.Add((rb.gameObject, "OnCollisionEnter2D", mine));
                            events.Add((cols[j].gameObject, "OnCollisionEnter2D", new Collision2D { collider = cols[i], otherCollider = cols[j], rigidbody = rb, relativeVelocity = -rel }));
                        }
                    }
                }
            }

            HashSet<Collider2D> live = new HashSet<Collider2D>(cols);
            contacts.RemoveWhere(p => !live.Contains(p.Item1) || !live.Contains(p.Item2) || !Hit(p.Item1.bounds, p.Item2.bounds, Eps));

            Bounds[] bs = new Bounds[cols.Count];
            for (int i = 0; i < bs.Length; i++) bs[i] = cols[i].bounds;
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            List<(GameObject, string, object)> enters = new List<(GameObject, string, object)>();
            for (int i = 0; i < cols.Count; i++)
            {
                for (int j = i + 1; j < cols.Count; j++)
                {
                    if (!cols[i].isTrigger && !cols[j].isTrigger) continue;
                    if (ReferenceEquals(rbs[i], rbs[j]) || Ignored(cols[i], cols[j]) || !Hit(bs[i], bs[j], Eps)) continue;
                    (Collider2D, Collider2D) p = triggers.Contains((cols[j], cols[i])) ? (cols[j], cols[i]) : (cols[i], cols[j]);
                    now.Add(p);
                    if (triggers.Contains(p)) continue;
                    enters.Add((cols[i].gameObject, "OnTriggerEnter2D", cols[j]));
                    enters.Add((cols[j].gameObject, "OnTriggerEnter2D", cols[i]));
                }
            }
            foreach ((Collider2D a, Collider2D b) in triggers)
            {
                if (now.Contains((a, b))) continue;
                if (a != null && a.gameObject.activeInHierarchy) events.Add((a.gameObject, "OnTriggerExit2D", b));
                if (b != null && b.gameObject.activeInHierarchy) events.Add((b.gameObject, "OnTriggerExit2D", a));
            }
            triggers = now;
            events.AddRange(enters);
            foreach ((GameObject go, string name, object arg) in events)
                if (go != null) go.SendMessage(name, arg, SendMessageOptions.DontRequireReceiver);
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1, mass = 1;
        public bool simulated = true, isKinematic;
        [System.NonSerialized] internal Vector2? target;

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }

        public void MovePosition(Vector2 position) => target = position;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) =>
            velocity += force / mass * (mode == ForceMode2D.Force ? Time.fixedDeltaTime : 1);
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        public virtual Bounds bounds => new Bounds(new Vector3(transform.position.x, transform.position.y, 0), Vector3.zero);

        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();

        public bool IsTouching(Collider2D collider)
        {
            if (collider == null || !isActiveAndEnabled || !collider.isActiveAndEnabled) return false;
            // Touching means the bounds lie within Eps of each other right now, not the contacts
            // Unity records in the last physics step.
            return Physics2D.Hit(bounds, collider.bounds, Physics2D.Eps);
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        public override Bounds bounds
        {
            get
            {
                Vector3 p = transform.position, s = transform.lossyScale;
                return new Bounds(new Vector3(p.x + offset.x * s.x, p.y + offset.y * s.y, 0),
                    new Vector3(size.x * Mathf.Abs(s.x), size.y * Mathf.Abs(s.y), 0));
            }
        }
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public Collider2D otherCollider { get; internal set; }
        public Rigidbody2D rigidbody { get; internal set; }
        public Vector2 relativeVelocity { get; internal set; }
        public GameObject gameObject => collider.gameObject;
    }
}
