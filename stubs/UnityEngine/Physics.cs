// Stand-in for the Unity engine: colliders, ray casts, trigger enters, layers, renderer bounds and the perspective camera.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool isTrigger;
        public Bounds bounds { get { return WorldBounds(); } }
        internal abstract Bounds WorldBounds();
        /// <summary>
        /// Hits are tested against the axis-aligned world box, so a rotated box is hit as its
        /// enclosing box, unlike Unity's oriented test.
        /// </summary>
        internal virtual bool Cast(Ray ray, out float distance) { return WorldBounds().IntersectRay(ray, out distance); }

        // The world box around a local box, through the transform (position, rotation, scale of every parent).
        internal static Bounds Box(Transform t, Vector3 center, Vector3 size)
        {
            Vector3 lo = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), hi = -lo;
            for (int i = 0; i < 8; i++)
            {
                Vector3 p = t.TransformPoint(center + Vector3.Scale(size * 0.5f,
                    new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1)));
                lo = new Vector3(Math.Min(lo.x, p.x), Math.Min(lo.y, p.y), Math.Min(lo.z, p.z));
                hi = new Vector3(Math.Max(hi.x, p.x), Math.Max(hi.y, p.y), Math.Max(hi.z, p.z));
            }
            return new Bounds((lo + hi) * 0.5f, hi - lo);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override Bounds WorldBounds() { return Box(transform, center, size); }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        float WorldRadius()
        {
            Vector3 s = transform.lossyScale;
            return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
        }
        internal override Bounds WorldBounds() { float r = WorldRadius(); return new Bounds(transform.TransformPoint(center), Vector3.one * 2 * r); }
        internal override bool Cast(Ray ray, out float distance)
        {
            Vector3 oc = ray.origin - transform.TransformPoint(center);
            float r = WorldRadius(), b = Vector3.Dot(oc, ray.direction), disc = b * b - (oc.sqrMagnitude - r * r);
            distance = 0;
            if (disc < 0) return false;
            float sq = (float)Math.Sqrt(disc), t = -b - sq;
            // A ray that starts inside the sphere hits it at distance 0 here, unlike Unity, whose
            // ray casts miss colliders they start inside.
            if (t < 0) t = -b + sq < 0 ? -1 : 0;
            distance = t;
            return t >= 0;
        }
    }

    public static class Physics
    {
        internal static HashSet<long> s_Overlaps = new HashSet<long>();

        static List<Collider> Colliders()
        {
            List<Collider> list = new List<Collider>();
            foreach (GameObject go in Engine.Live()) foreach (Component c in go.m_Components) if (c is Collider col) list.Add(col);
            return list;
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            float d;
            foreach (Collider c in Colliders())
                if ((layerMask & (1 << c.gameObject.layer)) != 0 && c.Cast(ray, out d) && d <= maxDistance)
                    hits.Add(new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d) });
            // Sorted by distance here; Unity's RaycastAll returns hits in no set order.
            return hits.OrderBy(h => h.distance).ToArray();
        }

        // Once a frame: OnTriggerEnter to both objects of every pair (one a trigger) whose boxes began to overlap.
        internal static void CheckTriggers()
        {
            List<Collider> cols = Colliders();
            Bounds[] boxes = cols.Select(c => c.bounds).ToArray();
            HashSet<long> now = new HashSet<long>();
            List<Collider[]> enters = new List<Collider[]>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider a = cols[i], b = cols[j];
                    // One trigger suffices here and only Enter is sent; Unity also needs a
                    // Rigidbody and sends Stay and Exit.
                    if (!a.isTrigger && !b.isTrigger || a.gameObject == b.gameObject || !boxes[i].Intersects(boxes[j])) continue;
                    long key = (long)Math.Min(a.m_Id, b.m_Id) << 32 | (uint)Math.Max(a.m_Id, b.m_Id);
                    now.Add(key);
                    if (!s_Overlaps.Contains(key)) enters.Add(new[] { a, b });
                }
            s_Overlaps = now;
            foreach (Collider[] p in enters)
            {
                if (p[0] && p[1]) Engine.Send(p[0].gameObject, "OnTriggerEnter", p[1], true, false);
                if (p[0] && p[1]) Engine.Send(p[1].gameObject, "OnTriggerEnter", p[0], true, false);
            }
        }
    }

    public struct LayerMask
    {
        public static int NameToLayer(string layerName) { return Array.IndexOf(Engine.LayerNames, layerName); }
    }

    public class Renderer : Component
    {
        public Vector3 size = Vector3.one;   // stand-in: the local size of what it draws (world size at scale 1)
        public Bounds bounds { get { return Collider.Box(transform, Vector3.zero, size); } }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.Live())
                    if (go.tag == "MainCamera") { Camera c = go.GetComponent<Camera>(); if (c != null && c.enabled) return c; }
                return null;
            }
        }

        float TanHalf { get { return (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }
        float Aspect { get { return Screen.width / (float)Screen.height; } }

        public Ray ScreenPointToRay(Vector3 pos)
        {
            Vector3 local = new Vector3((pos.x / Screen.width * 2 - 1) * TanHalf * Aspect, (pos.y / Screen.height * 2 - 1) * TanHalf, 1);
            Quaternion rot = transform.rotation;
            return new Ray(transform.position + rot * (local * 0.3f), rot * local);   // from the near plane
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3((l.x / (l.z * TanHalf * Aspect) + 1) * 0.5f, (l.y / (l.z * TanHalf) + 1) * 0.5f, l.z);
        }
    }
}
