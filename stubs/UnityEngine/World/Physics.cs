// Stand-in for Unity's Physics ray casts, RaycastHit and the collider kinds: analytic ray tests, no simulation.
// Rays are tested in world space against the enabled colliders of active scene objects (a mesh collider by its mesh's
// bounds). There are no rigid bodies.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct RaycastHit
    {
        internal Collider m_Collider;

        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public float distance { get; internal set; }
        public Collider collider { get { return m_Collider; } }
        public Transform transform { get { return m_Collider != null ? m_Collider.transform : null; } }
    }

    public class Collider : Component
    {
        static readonly List<Collider> s_Colliders = new List<Collider>();

        public bool enabled { get; set; } = true;

        void Awake()
        {
            s_Colliders.RemoveAll(c => c.m_Destroyed);
            s_Colliders.Add(this);
        }

        // Stand-in: the distance along the ray (direction normalized) to the surface and the normal there; false on a miss.
        internal virtual bool Cast(Ray ray, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            return false;
        }

        internal static List<RaycastHit> CastAll(Ray ray, float maxDistance, int layerMask)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Collider c in s_Colliders.ToArray())
            {
                if (c.m_Destroyed || !c.enabled || !c.gameObject.activeInHierarchy || (layerMask & (1 << c.gameObject.layer)) == 0)
                    continue;
                if (c.Cast(ray, out float d, out Vector3 n) && d <= maxDistance)
                    hits.Add(new RaycastHit { m_Collider = c, point = ray.GetPoint(d), normal = n, distance = d });
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits;
        }

        // Ray and box (center, size) in the transform's local space; t is measured along the world ray.
        internal bool CastBox(Ray ray, Vector3 center, Vector3 size, out float distance, out Vector3 normal)
        {
            Matrix4x4 toLocal = transform.worldToLocalMatrix;
            Vector3 o = toLocal.MultiplyPoint3x4(ray.origin) - center, d = toLocal.MultiplyVector(ray.direction), h = size * 0.5f;
            float tMin = 0f, tMax = float.PositiveInfinity;
            int axis = -1;
            distance = 0f;
            normal = Vector3.zero;
            for (int i = 0; i < 3; i++)
            {
                float oi = i == 0 ? o.x : i == 1 ? o.y : o.z, di = i == 0 ? d.x : i == 1 ? d.y : d.z, hi = i == 0 ? h.x : i == 1 ? h.y : h.z;
                if (Math.Abs(di) < 1e-9f)
                {
                    if (oi < -hi || oi > hi)
                        return false;
                    continue;
                }
                float t1 = (-hi - oi) / di, t2 = (hi - oi) / di;
                if (t1 > t2)
                    (t1, t2) = (t2, t1);
                if (t1 > tMin)
                {
                    tMin = t1;
                    axis = i;
                }
                tMax = Math.Min(tMax, t2);
                if (tMin > tMax)
                    return false;
            }
            if (axis < 0)
                return false;
            float sign = -Math.Sign(axis == 0 ? d.x : axis == 1 ? d.y : d.z);
            Vector3 local = axis == 0 ? new Vector3(sign, 0f, 0f) : axis == 1 ? new Vector3(0f, sign, 0f) : new Vector3(0f, 0f, sign);
            distance = tMin;
            normal = transform.TransformDirection(local).normalized;
            return true;
        }

        // Ray and sphere; a ray starting inside does not hit.
        internal static bool CastSphere(Ray ray, Vector3 center, float radius, out float distance)
        {
            Vector3 oc = ray.origin - center;
            float b = Vector3.Dot(oc, ray.direction), c = oc.sqrMagnitude - radius * radius, h = b * b - c;
            distance = -b - Mathf.Sqrt(Math.Max(h, 0f));
            return c > 0f && h >= 0f && distance >= 0f;
        }

        internal float MaxScale(Vector3 s) { return Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); }
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        internal override bool Cast(Ray ray, out float distance, out Vector3 normal) { return CastBox(ray, center, size, out distance, out normal); }
    }

    public sealed class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }

        internal override bool Cast(Ray ray, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            return sharedMesh != null && CastBox(ray, sharedMesh.bounds.center, sharedMesh.bounds.size, out distance, out normal);
        }
    }

    public sealed class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;

        internal override bool Cast(Ray ray, out float distance, out Vector3 normal)
        {
            Vector3 c = transform.TransformPoint(center);
            bool hit = CastSphere(ray, c, radius * MaxScale(transform.lossyScale), out distance);
            normal = hit ? (ray.GetPoint(distance) - c).normalized : Vector3.zero;
            return hit;
        }
    }

    // A cylinder between two spheres along the local axis of direction (0 x, 1 y, 2 z).
    public sealed class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public int direction { get; set; } = 1;

        internal override bool Cast(Ray ray, out float distance, out Vector3 normal)
        {
            Vector3 axis = direction == 0 ? Vector3.right : direction == 2 ? Vector3.forward : Vector3.up, s = transform.lossyScale;
            float along = Math.Abs(direction == 0 ? s.x : direction == 2 ? s.z : s.y);
            float r = radius * Math.Max(Math.Abs(direction == 0 ? s.y : s.x), Math.Abs(direction == 2 ? s.y : s.z));
            float half = Math.Max(height * along / 2f - r, 0f);
            Vector3 c = transform.TransformPoint(center), u = transform.TransformDirection(axis).normalized;
            Vector3 pa = c - u * half, pb = c + u * half;
            distance = float.PositiveInfinity;
            Vector3 ba = pb - pa, oa = ray.origin - pa, rd = ray.direction;
            float baba = Vector3.Dot(ba, ba), bard = Vector3.Dot(ba, rd), baoa = Vector3.Dot(ba, oa);
            float a = baba - bard * bard, b = baba * Vector3.Dot(rd, oa) - baoa * bard, cc = baba * oa.sqrMagnitude - baoa * baoa - r * r * baba;
            if (a > 1e-6f && b * b - a * cc >= 0f && cc > 0f)
            {
                float t = (-b - Mathf.Sqrt(b * b - a * cc)) / a, y = baoa + t * bard;
                if (t >= 0f && y > 0f && y < baba)
                    distance = t;
            }
            foreach (Vector3 end in new[] { pa, pb })
                if (CastSphere(ray, end, r, out float t) && t < distance)
                    distance = t;
            if (float.IsPositiveInfinity(distance))
            {
                normal = Vector3.zero;
                return false;
            }
            Vector3 p = ray.GetPoint(distance);
            float k = baba > 0f ? Mathf.Clamp01(Vector3.Dot(p - pa, ba) / baba) : 0f;
            normal = (p - (pa + ba * k)).normalized;
            return true;
        }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            List<RaycastHit> hits = Collider.CastAll(ray, maxDistance, layerMask);
            hitInfo = hits.Count > 0 ? hits[0] : new RaycastHit();
            return hits.Count > 0;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask)
        {
            // The hits come sorted nearest first here, where Unity gives RaycastAll hits in no set
            // order.
            return Collider.CastAll(ray, maxDistance, layerMask).ToArray();
        }
    }
}
