// Stand-in for Unity's navigation (UnityEngine.AI): NavMesh, NavMeshData, NavMeshPath, NavMeshHit, NavMeshObstacle, links.
// The added data's boxes (its "areas") are the walkable surface, carving obstacles cut holes in it, and paths are
// straight lines. Areas 0-2 are Unity's built-in "Walkable", "Not Walkable" and "Jump"; NavMesh.SetAreaName names others.
using System;
using System.Collections.Generic;

namespace UnityEngine.AI
{
    public enum NavMeshPathStatus
    {
        PathComplete = 0,
        PathPartial = 1,
        PathInvalid = 2
    }

    public enum NavMeshObstacleShape
    {
        Capsule = 0,
        Box = 1
    }

    public sealed class NavMeshData : Object
    {
        internal Bounds m_SourceBounds;
        internal Vector3 m_Position;
        internal Quaternion m_Rotation = Quaternion.identity;
        internal readonly List<(Bounds Box, int Area)> m_Areas = new List<(Bounds, int)>();

        public Bounds sourceBounds { get { return m_SourceBounds; } }
        public Vector3 position { get { return m_Position; } set { m_Position = value; } }
        public Quaternion rotation { get { return m_Rotation; } set { m_Rotation = value; } }
    }

    public struct NavMeshDataInstance
    {
        internal int m_Id;

        public bool valid { get { return NavMesh.s_Data.ContainsKey(m_Id); } }
        public void Remove() { NavMesh.s_Data.Remove(m_Id); }
    }

    public struct NavMeshLinkInstance
    {
        internal int m_Id;

        public bool valid { get { return NavMesh.s_Links.ContainsKey(m_Id); } }
        public void Remove() { NavMesh.s_Links.Remove(m_Id); }
    }

    public struct NavMeshLinkData
    {
        public Vector3 startPosition { get; set; }
        public Vector3 endPosition { get; set; }
        public float costModifier { get; set; }
        public bool bidirectional { get; set; }
        public float width { get; set; }
        public int area { get; set; }
        public int agentTypeID { get; set; }
    }

    public struct NavMeshHit
    {
        public Vector3 position { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public int mask { get; set; }
        public bool hit { get; set; }
    }

    public sealed class NavMeshPath
    {
        internal Vector3[] m_Corners = new Vector3[0];

        public Vector3[] corners { get { return (Vector3[])m_Corners.Clone(); } }
        public NavMeshPathStatus status { get; internal set; } = NavMeshPathStatus.PathInvalid;

        public void ClearCorners() { m_Corners = new Vector3[0]; }
    }

    // Carving obstacles (enabled, on active objects) are holes in the surface, through their height.
    public sealed class NavMeshObstacle : Behaviour
    {
        static readonly List<NavMeshObstacle> s_Obstacles = new List<NavMeshObstacle>();

        public NavMeshObstacleShape shape { get; set; } = NavMeshObstacleShape.Capsule;
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 1f;
        public bool carving { get; set; }
        /// <summary>
        /// carveOnlyStationary and carvingTimeToStationary are kept but never read, so an obstacle
        /// here carves from the moment it is carving and active, even while it moves, where Unity,
        /// with carveOnlyStationary set, carves only after the obstacle has stood still for
        /// carvingTimeToStationary seconds.
        /// </summary>
        public bool carveOnlyStationary { get; set; } = true;
        public float carvingTimeToStationary { get; set; } = 0.5f;

        void Awake()
        {
            s_Obstacles.RemoveAll(o => o.m_Destroyed);
            s_Obstacles.Add(this);
        }

        internal static IEnumerable<NavMeshObstacle> Carving
        {
            get { return s_Obstacles.FindAll(o => !o.m_Destroyed && o.carving && o.isActiveAndEnabled); }
        }

        // The point in the obstacle's space, measured from its center; h: the half extents (a capsule's radius in x and z).
        void Local(Vector3 world, out Vector3 p, out Vector3 h)
        {
            p = transform.InverseTransformPoint(world) - center;
            h = shape == NavMeshObstacleShape.Box ? size * 0.5f : new Vector3(radius, height * 0.5f, radius);
        }

        internal bool Contains(Vector3 world)
        {
            Local(world, out Vector3 p, out Vector3 h);
            if (Math.Abs(p.y) > h.y)
                return false;
            return shape == NavMeshObstacleShape.Box ? Math.Abs(p.x) < h.x && Math.Abs(p.z) < h.z : p.x * p.x + p.z * p.z < h.x * h.x;
        }

        // The nearest point on the hole's rim, level with the given point.
        internal Vector3 PushOut(Vector3 world)
        {
            Local(world, out Vector3 p, out Vector3 h);
            const float skin = 1e-3f;
            if (shape == NavMeshObstacleShape.Box)
            {
                if (h.x - Math.Abs(p.x) < h.z - Math.Abs(p.z))
                    p.x = (p.x < 0f ? -1f : 1f) * (h.x + skin);
                else
                    p.z = (p.z < 0f ? -1f : 1f) * (h.z + skin);
            }
            else
            {
                Vector2 xz = new Vector2(p.x, p.z);
                xz = (xz.sqrMagnitude > 0f ? xz.normalized : Vector2.right) * (h.x + skin);
                p = new Vector3(xz.x, p.y, xz.y);
            }
            return transform.TransformPoint(p + center);
        }

        // Where the segment a-b first enters the hole, as a fraction of it (above 1 when it does not).
        internal float Enter(Vector3 a, Vector3 b)
        {
            Local(a, out Vector3 p, out Vector3 h);
            Local(b, out Vector3 q, out _);
            Vector3 d = q - p;
            float t;
            if (shape == NavMeshObstacleShape.Box)
            {
                float lo = 0f, hi = 1f;
                foreach ((float o, float di, float e) in new[] { (p.x, d.x, h.x), (p.z, d.z, h.z) })
                {
                    if (Math.Abs(di) < 1e-9f)
                    {
                        if (Math.Abs(o) >= e)
                            return 2f;
                        continue;
                    }
                    float t1 = (-e - o) / di, t2 = (e - o) / di;
                    lo = Math.Max(lo, Math.Min(t1, t2));
                    hi = Math.Min(hi, Math.Max(t1, t2));
                }
                if (lo > hi)
                    return 2f;
                t = lo;
            }
            else
            {
                float A = d.x * d.x + d.z * d.z, B = p.x * d.x + p.z * d.z, C = p.x * p.x + p.z * p.z - h.x * h.x, D = B * B - A * C;
                if (A < 1e-12f || D < 0f)
                    return 2f;
                t = Math.Max(0f, (-B - (float)Math.Sqrt(D)) / A);
                if (t > 1f)
                    return 2f;
            }
            return Math.Abs(p.y + d.y * t) <= h.y ? t : 2f;
        }
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;

        internal sealed class Placed
        {
            public Matrix4x4 ToWorld, ToLocal;
            public List<(Bounds Box, int Area)> Areas;
        }

        static readonly string[] s_AreaNames = { "Walkable", "Not Walkable", "Jump" };
        static readonly Dictionary<int, string> s_Names = new Dictionary<int, string>();
        internal static readonly Dictionary<int, Placed> s_Data = new Dictionary<int, Placed>();
        internal static readonly Dictionary<int, (NavMeshLinkData, Vector3, Quaternion)> s_Links = new Dictionary<int, (NavMeshLinkData, Vector3, Quaternion)>();
        static int s_NextId;

        // EngineLoop.Reset forgets the named areas, as it forgets the layer names.
        static NavMesh()
        {
            Action reset = () =>
            {
                s_Data.Clear();
                s_Links.Clear();
                s_Names.Clear();
                for (int i = 0; i < s_AreaNames.Length; i++)
                    s_Names[i] = s_AreaNames[i];
            };
            reset();
            EngineLoop.Resetting += reset;
        }

        // Stand-in setter: names an area (3-31), as the project's navigation settings would.
        public static void SetAreaName(int area, string name) { s_Names[area] = name; }

        public static int GetAreaFromName(string areaName)
        {
            foreach (KeyValuePair<int, string> p in s_Names)
                if (p.Value == areaName)
                    return p.Key;
            return -1;
        }

        public static NavMeshDataInstance AddNavMeshData(NavMeshData navMeshData)
        {
            return AddNavMeshData(navMeshData, navMeshData.position, navMeshData.rotation);
        }

        public static NavMeshDataInstance AddNavMeshData(NavMeshData navMeshData, Vector3 position, Quaternion rotation)
        {
            if (navMeshData == null)
                throw new ArgumentNullException(nameof(navMeshData));
            Matrix4x4 m = Matrix4x4.TRS(position, rotation, Vector3.one);
            s_Data[++s_NextId] = new Placed { ToWorld = m, ToLocal = m.inverse, Areas = new List<(Bounds, int)>(navMeshData.m_Areas) };
            return new NavMeshDataInstance { m_Id = s_NextId };
        }

        // Links are kept (valid until removed) but paths do not use them.
        public static NavMeshLinkInstance AddLink(NavMeshLinkData link, Vector3 position, Quaternion rotation)
        {
            s_Links[++s_NextId] = (link, position, rotation);
            return new NavMeshLinkInstance { m_Id = s_NextId };
        }

        static bool Inside(Bounds box, Vector3 local)
        {
            return new Bounds(box.center, box.size + Vector3.one * 4e-3f).Contains(local);
        }

        static bool Blocked(Vector3 p)
        {
            foreach (NavMeshObstacle o in NavMeshObstacle.Carving)
                if (o.Contains(p))
                    return true;
            return false;
        }

        // The walkable point of an area in the mask nearest to p, and its area; false when none is within maxDistance.
        static bool Nearest(Vector3 p, float maxDistance, int areaMask, out Vector3 found, out int area)
        {
            float best = float.PositiveInfinity;
            found = Vector3.zero;
            area = -1;
            foreach (Placed placed in s_Data.Values)
                foreach ((Bounds box, int a) in placed.Areas)
                {
                    if ((areaMask & (1 << a)) == 0)
                        continue;
                    Vector3 local = Vector3.Min(Vector3.Max(placed.ToLocal.MultiplyPoint3x4(p), box.min), box.max);
                    Vector3 q = placed.ToWorld.MultiplyPoint3x4(local);
                    foreach (NavMeshObstacle o in NavMeshObstacle.Carving)
                        if (o.Contains(q))
                            q = o.PushOut(q);
                    float d = Vector3.Distance(p, q);
                    if (d <= maxDistance && d < best && Inside(box, placed.ToLocal.MultiplyPoint3x4(q)) && !Blocked(q))
                    {
                        best = d;
                        found = q;
                        area = a;
                    }
                }
            return area >= 0;
        }

        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            bool ok = Nearest(sourcePosition, maxDistance, areaMask, out Vector3 q, out int area);
            hit = ok ? new NavMeshHit { position = q, normal = Vector3.up, distance = Vector3.Distance(sourcePosition, q), mask = 1 << area, hit = true }
                : new NavMeshHit { position = Vector3.one * float.PositiveInfinity, distance = float.PositiveInfinity };
            return ok;
        }

        // How far (a fraction of a-b) the straight walk from a stays on the areas in the mask and out of the holes.
        static float Walk(Vector3 a, Vector3 b, int areaMask)
        {
            float t = 0f;
            for (bool moved = true; moved && t < 1f;)
            {
                moved = false;
                Vector3 p = Vector3.Lerp(a, b, t);
                foreach (Placed placed in s_Data.Values)
                    foreach ((Bounds box, int area) in placed.Areas)
                    {
                        Vector3 lp = placed.ToLocal.MultiplyPoint3x4(p), lb = placed.ToLocal.MultiplyPoint3x4(b), la = placed.ToLocal.MultiplyPoint3x4(a);
                        if ((areaMask & (1 << area)) == 0 || !Inside(box, lp))
                            continue;
                        float exit = 1f;
                        Vector3 d = lb - la, lo = box.min, hi = box.max;
                        foreach ((float di, float loi, float hii, float ai) in new[] { (d.x, lo.x, hi.x, la.x), (d.y, lo.y, hi.y, la.y), (d.z, lo.z, hi.z, la.z) })
                            if (Math.Abs(di) > 1e-9f)
                                exit = Math.Min(exit, ((di > 0f ? hii : loi) - ai) / di);
                        if (exit > t + 1e-6f)
                        {
                            t = exit;
                            moved = true;
                        }
                    }
            }
            foreach (NavMeshObstacle o in NavMeshObstacle.Carving)
                t = Math.Min(t, o.Enter(a, b));
            return Math.Min(t, 1f);
        }

        public static bool Raycast(Vector3 sourcePosition, Vector3 targetPosition, out NavMeshHit hit, int areaMask)
        {
            if (!Nearest(sourcePosition, 2e-3f, areaMask, out _, out int startArea))
            {
                hit = new NavMeshHit { position = sourcePosition, hit = true };
                return true;
            }
            float t = Walk(sourcePosition, targetPosition, areaMask);
            Vector3 at = Vector3.Lerp(sourcePosition, targetPosition, t);
            Nearest(at, 2e-3f, areaMask, out _, out int area);
            // The hit normal is always straight up here, where Unity gives the normal of the
            // navmesh edge that stops the ray.
            hit = new NavMeshHit
            {
                position = at,
                normal = Vector3.up,
                distance = Vector3.Distance(sourcePosition, at),
                mask = 1 << (area >= 0 ? area : startArea),
                hit = t < 1f
            };
            return t < 1f;
        }

        // Both ends are first found on the surface (within 1 unit); a start found nowhere gives no path (false). The path
        // is the straight line: complete when the end is on the surface and the line stays on it, else partial up to
        // where the line leaves it.
        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
        {
            path.ClearCorners();
            if (!Nearest(sourcePosition, 1f, areaMask, out Vector3 a, out _))
            {
                path.status = NavMeshPathStatus.PathInvalid;
                return false;
            }
            bool endFound = Nearest(targetPosition, 1f, areaMask, out Vector3 b, out _);
            if (!endFound)
                Nearest(targetPosition, float.PositiveInfinity, areaMask, out b, out _);
            float t = Walk(a, b, areaMask);
            path.m_Corners = new[] { a, Vector3.Lerp(a, b, t) };
            path.status = endFound && t >= 1f ? NavMeshPathStatus.PathComplete : NavMeshPathStatus.PathPartial;
            return true;
        }
    }
}
