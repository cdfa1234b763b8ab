// Stand-in for the Unity engine: 2D physics — box colliders, a point raycast, and trigger
// enter/exit messages between overlapping colliders.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);

        internal bool Active => Alive(this) && m_Enabled && gameObject.activeInHierarchy && !gameObject.IsAsset;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        /// <summary>Centre = position + offset × lossy scale; size = size × |lossy scale| (z 0).</summary>
        public override Bounds bounds
        {
            get
            {
                // Rotation is ignored in this stub, unlike Unity, whose box turns with the
                // transform.
                Vector3 s = transform.lossyScale;
                Vector3 p = transform.position;
                return new Bounds(new Vector3(p.x + offset.x * s.x, p.y + offset.y * s.y, p.z),
                                  new Vector3(size.x * Mathf.Abs(s.x), size.y * Mathf.Abs(s.y), 0f));
            }
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public Transform transform => collider != null ? collider.transform : null;

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        internal static readonly HashSet<(Collider2D, Collider2D)> overlaps = new HashSet<(Collider2D, Collider2D)>();

        /// <summary>A point test at origin (the direction is not used): among the active colliders
        /// containing the point, non-triggers before triggers, then the latest created.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            Collider2D best = null;
            foreach (Collider2D c in ActiveColliders())
            {
                if (!Contains(c.bounds, origin)) continue;
                if (best == null || (best.isTrigger && !c.isTrigger) || (best.isTrigger == c.isTrigger && c.m_Seq > best.m_Seq))
                    best = c;
            }
            return new RaycastHit2D { collider = best, point = origin };
        }

        private static List<Collider2D> ActiveColliders()
        {
            var list = new List<Collider2D>();
            foreach (Component c in Engine.components)
                if (c is Collider2D col && col.Active) list.Add(col);
            return list;
        }

        private static bool Contains(Bounds b, Vector2 p)
        {
            Vector3 lo = b.min, hi = b.max;
            return p.x >= lo.x && p.x <= hi.x && p.y >= lo.y && p.y <= hi.y;
        }

        private static bool Overlap(Bounds a, Bounds b)
        {
            Vector3 aLo = a.min, aHi = a.max, bLo = b.min, bHi = b.max;
            return aLo.x < bHi.x && bLo.x < aHi.x && aLo.y < bHi.y && bLo.y < aHi.y;
        }

        /// <summary>Each frame: pairs of active colliders (on different objects, at least one a
        /// trigger) that start or stop overlapping send OnTriggerEnter2D / OnTriggerExit2D(other)
        /// to the behaviours of both objects. A destroyed collider sends no exit.</summary>
        internal static void DetectTriggers()
        {
            List<Collider2D> cols = ActiveColliders();
            var bounds = new Bounds[cols.Count];
            for (int i = 0; i < cols.Count; i++) bounds[i] = cols[i].bounds;

            var now = new HashSet<(Collider2D, Collider2D)>();
            // No Rigidbody2D is needed for these messages in this stub, unlike Unity, where one
            // collider of the pair must have one.
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                    if ((cols[i].isTrigger || cols[j].isTrigger) && !ReferenceEquals(cols[i].gameObject, cols[j].gameObject)
                        && Overlap(bounds[i], bounds[j]))
                        now.Add((cols[i], cols[j]));

            var exits = new List<(Collider2D, Collider2D)>();
            foreach (var pair in overlaps)
                if (!now.Contains(pair) && Alive(pair.Item1) && Alive(pair.Item2)) exits.Add(pair);
            var enters = new List<(Collider2D, Collider2D)>();
            foreach (var pair in now)
                if (!overlaps.Contains(pair)) enters.Add(pair);
            overlaps.Clear();
            overlaps.UnionWith(now);

            foreach (var (a, b) in exits) Notify(a, b, "OnTriggerExit2D");
            foreach (var (a, b) in enters) Notify(a, b, "OnTriggerEnter2D");
        }

        private static bool Alive(Object o) => Object.Alive(o);

        private static void Notify(Collider2D a, Collider2D b, string message)
        {
            Send(a.gameObject, b, message);
            Send(b.gameObject, a, message);
        }

        private static void Send(GameObject go, Collider2D other, string message)
        {
            foreach (Component c in go.m_Components.ToArray())
                if (c is MonoBehaviour mb && mb.m_Awoken && !mb.m_Destroyed) Engine.Send(mb, message, other);
        }
    }
}
