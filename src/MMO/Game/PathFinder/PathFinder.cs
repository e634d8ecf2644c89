/*
 * Wraps the Unity NavMesh API for one scene: it loads NavMesh data and off-mesh links, snaps
 * points onto the mesh, answers walkability and reachability queries, and builds walk paths. Query
 * methods check `_inited`, which `SetGraphData` sets and `ClearGraphData` resets, and fall back to
 * default results while it is false. Path requests snap both ends with `GetOnNavmeshPosByXZ` and
 * fill the shared `_path`. `GetFullPath` then adds extra points along each leg so height changes
 * show up in the path. A second group of members converts between scene units and integer server
 * units, which are scene values times 100. `ScanMap` uses those conversions to sample a grid of
 * reachable points as text.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.AI;
using Zero.TelnoLio.Game;

namespace MMO.Game.PathFinder
{
    public class PathFinder
    {
        /// <summary>
        /// The callback receives the path points, whether NavMesh reported a complete path, and the
        /// caller's `index` passed through unchanged.
        /// </summary>
        public delegate void OnPathVectorDelegate(Vector3[] p, bool pathCompleted, int index);

        /// <summary>
        /// Leg length in world units that `GetFullPath` uses to split a path leg; a 5-unit leg
        /// becomes ceil(5/2) = 3 pieces.
        /// </summary>
        public static float CheckHighDis = 2f;          // 检测高度的单位


        /// <summary>
        /// Points whose heights differ by less than this are treated as level, so `GetFullPath`
        /// drops the intermediate ones.
        /// </summary>
        public static float HighSameIgnore = 0.1f;  // 计算是否是同一高度坐标
        /// <summary>
        /// Distance below which `IsNavMeshLinkPos2` matches a point to a link endpoint.
        /// </summary>
        public static float SamePointDis = 1f;          // 重合点距离
        /// <summary>
        /// Default search radius for `NavMesh.SamplePosition` in `GetNearestPos` and in the
        /// snapping helpers.
        /// </summary>
        public const float onNavDis = 1.4142f;


        // NavMesh
        private bool _inited;
        private NavMeshDataInstance _navMeshDataInstance;              // NavMesh2D 数据
        /// <summary>
        /// These three lists are parallel: index i holds the instance, the data and the pose of the
        /// same link. `AddNavMeshLink` appends to all three, and `ClearGraphData` clears all three.
        /// </summary>
        private List<NavMeshLinkInstance> _navMeshLinkInstanceList;        // NavMeshLinks[]
        private List<NavMeshLinkData> _navMeshLinkDataList;                // NavMeshLinkData[]
        private List<Matrix4x4> _navMeshLinkLocalToWorldList;    // NavMeshLinkLocalToWorld 矩阵
        /// <summary>
        /// One path buffer is shared by `Reachable` and `CalculatePath`, so each call overwrites
        /// the corners left by the previous call.
        /// </summary>
        private NavMeshPath _path;                         // FindPath 的结果
        private Matrix4x4 _localToWorld;                   // NavMesh 2D LocalToWorld
        private Vector3 _navMeshCenter;                     // NavMesh 中心点
        private Bounds _navBounds;
        private Vector3 _size;                              // NavMesh 的大小
        /// <summary>
        /// The ground mask includes the safe area, so a safe-area point also counts as walkable.
        /// </summary>
        public static int GroundAreaMask = 1 << AreaType.Area_Safe_A | 1 << AreaType.Area_Walkable_A;
        public static int SafeAreaMask = 1 << AreaType.Area_Safe_A;

        private static PathFinder _instance = null;
        /// <summary>
        /// Created lazily on first access. The single instance holds all NavMesh state for the
        /// scene.
        /// </summary>
        public static PathFinder Instance
        {
            get
            {
                if (_instance != null) return _instance;
                _instance = new PathFinder();
                return _instance;
            }
        }

        private PathFinder()
        {
            _path = new NavMeshPath();
            _inited = false;
            _navMeshLinkInstanceList = new List<NavMeshLinkInstance>();
            _navMeshLinkDataList = new List<NavMeshLinkData>();
            _navMeshLinkLocalToWorldList = new List<Matrix4x4>();
        }

        //Matrix4x4
        /// <summary>
        /// 与 LINE 坐标对应的矩阵
        /// </summary>
        public Matrix4x4 LocalToWorld
        {
            // These getters check `valid`, so they return zero once no data instance is loaded,
            // even though the fields keep their old values.
            get { return _navMeshDataInstance.valid ? _localToWorld : Matrix4x4.zero; }
        }
        //Get
        public Vector3 NavMeshCenter
        {
            get { return _navMeshDataInstance.valid ? _navMeshCenter : Vector3.zero; }
        }

        public Bounds NavBounds
        {
            get
            {
                // This getter has no validity check and keeps returning the last loaded bounds
                // after clearing.
                return _navBounds;
            }
        }

        public Vector3 Size
        {
            get { return _navMeshDataInstance.valid ? _size : Vector3.zero; }
        }

        /// <summary>
        /// LinkEditor 左方请保 客户端->服务端 的坐标转换
        /// </summary>
        public int Server_Width
        {
            // Server units are scene units times 100, floored to an int; for example, a size.x of
            // 12.345 gives 1234.
            get { return _navMeshDataInstance.valid ? Mathf.FloorToInt(_size.x * 100) : 0; }
        }

        /// <summary>
        /// LinkEditor 左方请保 客户端->服务端 的坐标转换
        /// </summary>
        public int Server_Height
        {
            get { return _navMeshDataInstance.valid ? Mathf.FloorToInt(_size.z * 100) : 0; }
        }

        public Vector3 Server_Center
        {
            get { return new Vector3(Server_CenterX, Server_CenterY, Server_CenterZ); }
        }

        public int Server_CenterX
        {
            get { return _navMeshDataInstance.valid ? Mathf.FloorToInt(_navMeshCenter.x * 100) : 0; }
        }

        public int Server_CenterY
        {
            get { return _navMeshDataInstance.valid ? Mathf.FloorToInt(_navMeshCenter.y * 100) : 0; }
        }

        public int Server_CenterZ
        {
            get { return _navMeshDataInstance.valid ? Mathf.FloorToInt(_navMeshCenter.z * 100) : 0; }
        }
        
        /// <summary>
        /// 设置 NavMeshData
        /// </summary>
        public void SetGraphData(NavMeshData data)
        {
            // Null data is ignored and leaves the current state untouched.
            if (data == null) return;

            // Only `ClearGraphData` removes the held data instance from NavMesh; overwriting the
            // field below does not.
            if (_path != null) _path.ClearCorners();

            // 把数据加在场景中
            _navMeshDataInstance = NavMesh.AddNavMeshData(data);

            // 记录其他信息
            _localToWorld = Matrix4x4.TRS(data.position, data.rotation, Vector3.one);
            // Center, size and bounds come from the source bounds. They feed the server-unit
            // properties and the start heights of the downward rays.
            _navMeshCenter = data.sourceBounds.center;
            _size = data.sourceBounds.size;
            _navBounds = data.sourceBounds;
            
            _inited = true;
        }

        /// <summary>
        /// 设置 NavMeshLink
        /// </summary>
        public void AddNavMeshLink(byte[] bytes)
        {
            // Expected layout: an Int32 count, then that many length-prefixed strings, each a JSON
            // link that also carries its position and rotation.
            Stream stream = new MemoryStream(bytes);
            BinaryReader reader = new BinaryReader(stream);
            int num = reader.ReadInt32();
            for (int q = 0; q < num; q++)
            {
                // 读取所需物体
                string json = reader.ReadString();
                // 生成 Link
                Vector3 pos;
                Quaternion rot;
                NavMeshLinkData link = NavMeshLinkJson.FromJson(json, out pos, out rot);
                // Each link is registered at its decoded pose. The pose matrix is stored so the
                // link's local endpoints can later be turned into world points.
                NavMeshLinkInstance instance = NavMesh.AddLink(link, pos, rot);
                Matrix4x4 localToWorld = Matrix4x4.TRS(pos, rot, Vector3.one);
                _navMeshLinkInstanceList.Add(instance);
                _navMeshLinkDataList.Add(link);
                _navMeshLinkLocalToWorldList.Add(localToWorld);
            }
            stream.Close();
            stream.Dispose();
            reader.Close();
        }

        public bool IsSamePoint(Vector3 point1, Vector3 point2)
        {
            // The comparison is strict, so points exactly 1 unit apart are not treated as the
            // same.
            return Vector3.Distance(point1, point2) < SamePointDis;
        }

        public bool IsNavMeshLinkPos(Vector3 pos)
        {
            Vector3 destPos;
            return IsNavMeshLinkPos2(pos, out destPos);
        }

        /// <summary>
        /// Returns at the first matching link. A link's start always matches, but its end matches
        /// only when the link is bidirectional. `destPos` is the opposite endpoint, or zero when
        /// nothing matches.
        /// </summary>
        public bool IsNavMeshLinkPos2(Vector3 pos, out Vector3 destPos)
        {
            for (int i = 0; i < _navMeshLinkDataList.Count; i++)
            {
                NavMeshLinkData link = _navMeshLinkDataList[i];
                Matrix4x4 local2World = _navMeshLinkLocalToWorldList[i];
                Vector3 startPos = local2World.MultiplyPoint(link.startPosition);
                Vector3 endPos = local2World.MultiplyPoint(link.endPosition);
                if (IsSamePoint(startPos, pos))
                {
                    destPos = endPos;
                    return true; 
                }
                if (link.bidirectional && IsSamePoint(endPos, pos))
                {
                    destPos = startPos;
                    return true;
                }
            }
            destPos = Vector3.zero;
            return false;
        }

        /// <summary>
        /// Each link adds two world points, start then end.
        /// </summary>
        public List<Vector3> GetNavMeshLinkPoints()
        {
            List<Vector3> list = new List<Vector3>();
            for (int i = 0; i < _navMeshLinkDataList.Count; i++)
            {
                NavMeshLinkData link = _navMeshLinkDataList[i];
                Matrix4x4 local2World = _navMeshLinkLocalToWorldList[i];
                Vector3 startPos = local2World.MultiplyPoint(link.startPosition);
                Vector3 endPos = local2World.MultiplyPoint(link.endPosition);
                list.Add(startPos);
                list.Add(endPos);
            }
            return list;
        }

        public void ClearGraphData()
        {
            if (_navMeshDataInstance.valid)
            {
                _navMeshDataInstance.Remove();
            }
            // Only instances that are still valid are removed, and all three lists are then
            // cleared together so their indices stay aligned.
            for (int i = 0; i < _navMeshLinkInstanceList.Count; i++)
            {
                if (_navMeshLinkInstanceList[i].valid)
                {
                    _navMeshLinkInstanceList[i].Remove();
                }
            }
            _navMeshLinkInstanceList.Clear();
            _navMeshLinkDataList.Clear();
            _navMeshLinkLocalToWorldList.Clear();

            if (_path != null) _path.ClearCorners();

            _inited = false;
        }
        
        /// <summary>
        /// This overload samples with `GroundAreaMask`.
        /// </summary>
        public bool GetNearestPos(Vector3 point, out Vector3 result, float maxDis = onNavDis)
        {
            return GetNearestPos(point, out result, GroundAreaMask, maxDis);
        }
        /// <summary>
        /// 得到最近的 Graph 点
        /// </summary>
        public bool GetNearestPos(Vector3 point, out Vector3 result, int areaMask, float maxDis = onNavDis)
        {
            NavMeshHit myNavHit;
            // The fallback result differs by case: the input point before init, zero when sampling
            // fails. Callers should go by the return value.
            if (!_inited) { result = point; return false; }
            if (NavMesh.SamplePosition(point, out myNavHit, maxDis, areaMask))
            {
                result = myNavHit.position;
                return true;
            }
            else
            {
                result = Vector3.zero;
                return false;
            }
        }

        // Macro
        /// <summary>
        /// 取得上 NavMesh 线的移动坐标点
        /// </summary>
        public Vector3 GetLineWalkPos(Vector3 begin, Vector3 end, bool depth = true)
        {
            NavMeshHit myNavHit;
            if (!_inited) return begin;
            // When the ray is blocked, this returns the point where NavMesh stopped it.
            if (NavMesh.Raycast(begin, end, out myNavHit, GroundAreaMask))
            {
                return myNavHit.position;
            }
            else
            {
                // When the ray is unblocked, the hit position is used only if its area is in the
                // ground mask and it lies beyond the start; otherwise the start point is kept.
                if ((myNavHit.mask & GroundAreaMask) != 0 && myNavHit.distance > 0)
                {
                    return myNavHit.position;
                }
                else return begin;
            }
        }
        
        /// <summary>
        /// 如果hit点在可链接区域,则返回应该去的地方坐标.否则返回原坐标
        /// </summary>
        private Vector3 TryGetOffLinkPos(Vector3 hitPoint)
        {
            // Returns the far end of a link when the hit point sits on a link endpoint, so
            // movement continues past the link.
            Vector3 destPos;
            if (IsNavMeshLinkPos2(hitPoint, out destPos))
            {
                return destPos;
            }
            else
            {
                return hitPoint;
            }
        }

        /// <summary>
        /// 判断点是否可到达
        /// </summary>
        public bool IsWalkable(Vector3 point, float ignoreDis = 0.00001f)
        {
            NavMeshHit myNavHit;
            if (!_inited) return false;
            // The near-zero radius means the point must lie essentially on the ground-area mesh.
            return NavMesh.SamplePosition(point, out myNavHit, ignoreDis, GroundAreaMask);
        }

        public bool IsSafetyArea(Vector3 point, float ignoreDis = 0.00001f)
        {
            NavMeshHit myNavHit;
            // Before init this returns true, while `IsWalkable` returns false.
            if (!_inited) return true;
            return NavMesh.SamplePosition(point, out myNavHit, ignoreDis, SafeAreaMask);
        }
        
        /// <summary>
        /// 判断点是否可到达 (相当于 CalculatePath 方法返回了与目标点一致的路径)
        /// </summary>
        public bool Reachable(Vector3 beginPoint, Vector3 endPoint)
        {
            // Has no `_inited` guard. Partial or invalid paths count as unreachable.
            if (NavMesh.CalculatePath(beginPoint, endPoint, GroundAreaMask, _path))
            {
                return _path.status == NavMeshPathStatus.PathComplete;
            }
            return false;
        }

        /// <summary>
        /// 计算路径(异步)
        /// </summary>
        public void CalculatePath(Vector3 begin, Vector3 end, OnPathVectorDelegate pathCallBack, int index)
        {
            // The callback runs synchronously inside this call.
            if (!_inited)
            {
                if (pathCallBack != null) pathCallBack(new Vector3[] { begin }, false, index);
                return;
            }
            Vector3 beginPoint;
            // Both ends are snapped onto the mesh first; when either fails, the callback gets only
            // the raw start point and false.
            bool bf = GetOnNavmeshPosByXZ(begin, out beginPoint);
            // 当前位置不可达 (return false)
            Vector3 endPoint;
            bool ef = GetOnNavmeshPosByXZ(end, out endPoint);
            // 目标点不可达 (return false)
            if (bf && ef)
            {
                // When `NavMesh.CalculatePath` returns false, the callback is not invoked.
                if (NavMesh.CalculatePath(beginPoint, endPoint, GroundAreaMask, _path))
                {
                    // A partial path is still passed on, with its completeness reported through
                    // the flag.
                    if (pathCallBack != null) pathCallBack(GetFullPath(_path.corners), _path.status == NavMeshPathStatus.PathComplete, index);
                }
            }
            else
            {
                if (pathCallBack != null) pathCallBack(new Vector3[] { begin }, false, index);
            }
        }

        public bool isSameHigh(Vector3 point1, Vector3 point2)
        {
            return Mathf.Abs(point1.y - point2.y) < HighSameIgnore;
        }

        /// <summary>
        /// Densifies a corner list so height changes between corners show up as extra points.
        /// </summary>
        public Vector3[] GetFullPath(Vector3[] path)
        {
            if (path == null) return null;
            List<Vector3> pathList = new List<Vector3>();
            for (int i = 0; i < path.Length; i++)
            {
                // The first corner and any link endpoint are copied as they are, so a link jump is
                // not resampled.
                if (i > 0 && !IsNavMeshLinkPos(path[i]))
                {
                    Vector3 begin = path[i - 1];
                    Vector3 end = path[i];
                    // 获取分段数
                    int segment = Mathf.CeilToInt(Vector3.Distance(begin, end) / CheckHighDis);
                    // Zero only when two corners coincide.
                    if (segment == 0) // 无需处理
                    {
                        pathList.Add(path[i]);
                    }
                    else
                    { // 插入新的连接还有终点的点
                        for (int j = 1; j <= segment; j++)
                        {
                            Vector3 beginj = Vector3.Lerp(begin, end, (1f * j) / (segment));
                            Vector3 posOnNav = beginj;
                            // If snapping fails, posOnNav keeps the interpolated point.
                            if (!GetOnNavmeshPosByXZ(beginj, out posOnNav)) posOnNav = beginj;
                            // The last sample of a leg is always kept. Intermediate samples are
                            // kept only when their height differs from the last kept point by at
                            // least `HighSameIgnore`.
                            if (j == 0 || j == segment || (pathList.Count > 0 && !isSameHigh(pathList[pathList.Count - 1], posOnNav)))
                            {
                                pathList.Add(posOnNav);
                            }
                        }
                    }
                }
                else
                {
                    pathList.Add(path[i]);
                }
            }
            return pathList.ToArray();
        }

        public void RemovePath(int index)
        {
        }


        #region 生成地图互传格式
        /// <summary>
        /// Samples the mesh on a grid spaced `pointDis` server units apart. It returns "{[walkable
        /// points],[safe points]}", where each point is {x,y,z} with integer server x and z and
        /// server height y, or null when no data is loaded.
        /// </summary>
        public string ScanMap(Vector3 bornServerPos, uint pointDis = 100)
        {
            if (!_navMeshDataInstance.valid)
            {
                return null;
            }

            StringBuilder[] data = new StringBuilder[2] { new StringBuilder(), new StringBuilder() };

            data[0].Append('[');
            data[1].Append('[');

            // Half the grid step in scene units; `pointDis` 100 gives 0.5.
            float dis = pointDis / 100f / 2f;
            Vector3 navCenter;
            GetNearestPos(_navMeshCenter, out navCenter, 200, onNavDis);
            // The start point is given in server units and converted to scene units before the
            // reachability checks.
            Vector3 bornpos = new Vector3(ChangeScenePosXFromServer((uint)bornServerPos.x), ChangeScenePosYFromServer((uint)bornServerPos.y), ChangeScenePosZFromServer((uint)bornServerPos.z));

            int write1=0, write2 = 0;

            // The loops walk server units, stepping `pointDis` across the width and height.
            for (uint i = 0; i < Server_Width; i += pointDis)
            {
                for (uint j = 0; j < Server_Height; j += pointDis)
                {
                    float px = ChangeScenePosXFromServer(i);
                    float pz = ChangeScenePosZFromServer(j);
                    // The ray starts above the mesh top, and never below 280.
                    float py = Mathf.Max(280, _navMeshCenter.y + _size.y);
                    Vector3 pp = new Vector3(px, py, pz);
                    Ray ray = new Ray(pp, Vector3.down);

                    // 射线取到高度
                    RaycastHit hit;
                    if (Physics.Raycast(ray, out hit, float.PositiveInfinity, LayerType.GetMask(new string[] { LayerType.Layer_Walkable })))
                    {
                        // 射线取到高度
                        Vector3 navpos;
                        if (GetNearestPos(hit.point, out navpos, onNavDis))
                        {
                            // 射线取到高度且是可行走区域
                            if (Reachable(bornpos, navpos) && Mathf.Abs(navpos.x - px) <= dis && Mathf.Abs(navpos.z - pz) <= dis)
                            {   
                                // 通路可达
                                uint yserver = ChangeScenePosYToServer(navpos.y);
                                if (IsWalkable(navpos))
                                {
                                    if (write1 > 0) data[0].Append(',');
                                    data[0].Append("{").Append(i).Append(",").Append(yserver).Append(",").Append(j).Append("}");
                                    write1++;
                                }

                                // A point can appear in both lists, because the walkable check
                                // also accepts the safe area.
                                if (IsSafetyArea(navpos))
                                {
                                    if (write2 > 0) data[1].Append(',');
                                    data[1].Append("{").Append(i).Append(",").Append(yserver).Append(",").Append(j).Append("}");
                                    write2++;
                                }
                            }
                        }
                    }
                }
            }
            data[0].Append(']');
            data[1].Append(']');
            
            StringBuilder sb = new StringBuilder();
            sb.Append('{').Append(data[0].ToString()).Append(',').Append(data[1].ToString()).Append('}');
            return sb.ToString();
        }

        public float ChangeScenePosXFromServer(uint posx)
        {
            // Example: width 2000, center x 500 and posx 0 give (0 - 1000 + 500) * 0.01 = -5.
            return ((posx - Server_Width * 0.5f + Server_CenterX) * 0.01f);
        }
        public float ChangeScenePosYFromServer(uint posy)
        {
            // Height uses a fixed offset of 100 scene units: server 10250 becomes 2.5.
            return (posy * 0.01f - 100);
        }

        public float ChangeScenePosZFromServer(uint posz)
        {
            return ((posz - Server_Height * 0.5f + Server_CenterZ) * 0.01f);
        }

        public uint ChangeScenePosYToServer(float posy)
        {
            // Inverse of the Y conversion: 2.5 becomes 10250. Negative results clamp to 0 before
            // the uint cast.
            float res = (posy + 100) * 100f;
            return (uint)(res > 0 ? res : 0);
        }
        #endregion

        // 坐标转换
        /// <summary>
        /// 将初始点转化到 NavMesh 表面
        /// </summary>
        /// <param name="originPos">源点</param>
        /// <param name="result">NavMesh上的点</param>
        /// <returns></returns>
        public bool GetOnNavmeshPosByXZ(Vector3 originPos, out Vector3 result)
        {
            // The ray starts one mesh height above the point so it can find ground below.
            Vector3 rayCheck = originPos + Vector3.up * _size.y;

            // 射线取到高度
            RaycastHit hit;
            if (Physics.Raycast(rayCheck, Vector3.down, out hit, float.PositiveInfinity, 1 << LayerType.Layer_Walkable_L))
            {
                // 射线取到高度且是可行走区域
                Vector3 posOnNav;
                if (GetNearestPos(hit.point, out posOnNav, onNavDis))
                {
                    result = posOnNav;
                    return true;
                }
                else
                {
                    // When ground is hit but is not near the mesh, the origin is returned with
                    // false.
                    result = originPos;
                    return false; // 不在 NavMesh 上
                }
            }
            else
            {
                // 射线取到空气
                if (!GetNearestPos(originPos, out result, onNavDis))
                {
                    // 找最近点找不到, 不可走点
                    return false;
                }
                else
                {
                    //找到最近点, 可走点
                    return true;
                }
            }
        }

        /// <summary>
        /// 坐标转换, 屏幕上一点转换到表面的一点
        /// </summary>
        public bool RayGround(Vector2 point, out Vector3 pos)
        {
            RaycastHit hit;
            // Needs a main camera; without one the method returns false with a zero position.
            if (Camera.main != null && Physics.Raycast(Camera.main.ScreenPointToRay(point), out hit, float.PositiveInfinity, 1 << LayerType.Layer_Walkable_L))
            {
                pos = hit.point;
                return true;
            }
            else
            {
                pos = Vector3.zero;
                return false;
            }
        }

        /// <summary>
        /// 正上方射线找交互点(依比例)
        /// </summary>
        public bool RayGroundTopDown(float mapRatioX, float mapRatioZ, out Vector3 pos)
        {
            // 地图中心点
            Vector3 top = _navMeshCenter + new Vector3(_size.x * mapRatioX, 0, _size.z * mapRatioZ);
            // Sets the ray start to the top of the mesh bounds; ratios of -0.5 or 0.5 reach the
            // bounds edges in X and Z.
            top.y = _navMeshCenter.y + _size.y / 2;
            return RayGroundTopDown(top, out pos);
        }

        /// <summary>
        /// 正上方射线找交互点(位置)
        /// </summary>
        public bool RayGroundTopDown(Vector3 top, out Vector3 pos)
        {
            // 射线取到高度
            RaycastHit hit;
            if (Physics.Raycast(top, Vector3.down, out hit, float.PositiveInfinity, 1 << LayerType.Layer_Walkable_L))
            {
                pos = hit.point;
                return true;
            }
            else
            {
                // On a miss, `pos` is still filled from a mesh search with a radius as large as
                // the biggest mesh dimension, but the method returns false.
                GetNearestPos(top, out pos, Mathf.Max(_size.x, _size.y, _size.z));
                return false;
            }
        }

    }
}
