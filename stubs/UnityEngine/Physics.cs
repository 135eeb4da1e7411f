// Stand-in for the Unity engine (UnityEngine): box colliders in world space, trigger entry (OnTriggerEnter) and raycasts.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Gives each collider world-space axis-aligned bounds, which Raycast tests with the slab
    /// method and Step compares pair by pair each fixed step, keeping the set of overlapping pairs
    /// so that OnTriggerEnter goes out only when a pair first overlaps.
    /// </summary>
    public class Collider : Component
    {
        internal static readonly List<Collider> all = new List<Collider>();

        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        /// World-space bounds.
        internal virtual void Bounds(out Vector3 min, out Vector3 max) { min = max = transform.position; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        /// The box around the collider's box as turned and scaled by its transform.
        internal override void Bounds(out Vector3 min, out Vector3 max)
        {
            Transform t = transform;
            Vector3 c = t.TransformPoint(center), s = t.lossyScale;
            Quaternion r = t.rotation;
            Vector3 ax = r * new Vector3(size.x * s.x * 0.5f, 0f, 0f), ay = r * new Vector3(0f, size.y * s.y * 0.5f, 0f),
                az = r * new Vector3(0f, 0f, size.z * s.z * 0.5f);
            var e = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x), Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y),
                Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
            min = c - e;
            max = c + e;
        }
    }

    /// Marks an object (and its children's colliders) as a body, so that its colliders raise trigger messages.
    public class Rigidbody : Component { }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform => collider?.transform;
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        /// Enabled colliders of active scene objects.
        static List<Collider> Live()
        {
            Collider.all.RemoveAll(c => c.destroyed);
            return Collider.all.FindAll(c => c.enabled && c.gameObject.activeInHierarchy);
        }

        static Rigidbody Body(Collider c)
        {
            for (Transform t = c.transform; !(t is null); t = t.parentT)
            {
                var rb = t.gameObject.GetComponent<Rigidbody>();
                if (!(rb is null)) return rb;
            }
            return null;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) => Raycast(origin, direction, out _, maxDistance);

        /// The nearest collider the ray enters within maxDistance; one that holds the origin is not hit (as in Unity).
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            Vector3 d = direction.normalized;
            float best = maxDistance;
            foreach (Collider c in Live())
            {
                // Rays are tested against these axis-aligned bounds, so a rotated box is hit
                // anywhere in its enclosing box and a collider with only the base Bounds is a
                // single point, unlike Unity, which tests the collider's real shape.
                c.Bounds(out Vector3 min, out Vector3 max);
                float near = float.NegativeInfinity, far = float.PositiveInfinity;
                if (Slab(origin.x, d.x, min.x, max.x, ref near, ref far) && Slab(origin.y, d.y, min.y, max.y, ref near, ref far)
                    && Slab(origin.z, d.z, min.z, max.z, ref near, ref far) && near >= 0f && near <= best && (hitInfo.collider is null || near < best))
                {
                    best = near;
                    hitInfo = new RaycastHit { collider = c, point = origin + d * near, distance = near };
                }
            }
            return !(hitInfo.collider is null);
        }

        static bool Slab(float o, float d, float min, float max, ref float near, ref float far)
        {
            if (d == 0f) return o >= min && o <= max;
            float a = (min - o) / d, b = (max - o) / d;
            near = Math.Max(near, Math.Min(a, b));
            far = Math.Min(far, Math.Max(a, b));
            return near <= far;
        }

        /// One fixed step: OnTriggerEnter, once per new overlap, for pairs where a collider is a trigger and a
        /// Rigidbody is on either object or a parent; sent to every MonoBehaviour of both objects (and of the bodies' objects).
        internal static void Step()
        {
            List<Collider> live = Live();
            var min = new Vector3[live.Count];
            var max = new Vector3[live.Count];
            var body = new Rigidbody[live.Count];
            for (int i = 0; i < live.Count; i++)
            {
                live[i].Bounds(out min[i], out max[i]);
                body[i] = Body(live[i]);
            }
            var now = new HashSet<(Collider, Collider)>();
            var entered = new List<(Collider, Collider)>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    if (!live[i].isTrigger && !live[j].isTrigger || body[i] is null && body[j] is null || ReferenceEquals(body[i], body[j])) continue;
                    if (min[i].x < max[j].x && min[j].x < max[i].x && min[i].y < max[j].y && min[j].y < max[i].y
                        && min[i].z < max[j].z && min[j].z < max[i].z)
                    {
                        var pair = (live[i], live[j]);
                        now.Add(pair);
                        if (!touching.Contains(pair)) entered.Add(pair);
                    }
                }
            // Only OnTriggerEnter is ever sent here; OnTriggerStay and OnTriggerExit, which Unity
            // also sends, never happen in this stub.
            touching = now;
            foreach (var (a, b) in entered)
            {
                if (!a.enabled || !b.enabled || !a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy) continue;
                Notify(a, b);
                Notify(b, a);
            }
        }

        static void Notify(Collider self, Collider other)
        {
            self.gameObject.Send("OnTriggerEnter", other);
            Rigidbody rb = Body(self);
            if (!(rb is null) && !ReferenceEquals(rb.gameObject, self.gameObject)) rb.gameObject.Send("OnTriggerEnter", other);
        }
    }
}
