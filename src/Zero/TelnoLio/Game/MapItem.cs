/*
 * Loads a map scene together with its nav mesh, nav mesh link and minimap resources, and can keep
 * one extra loaded scene in a cache slot for quick switching. StartLoad decides whether the target
 * is the current scene, the cached one or a new load, calls Dispose, and then DoLoad starts each
 * job. Every completion handler sets its flag and calls _JobDone. Once all flags are set, _Combine
 * installs path-finding data, reads the minimap camera matrices, gathers obstacles and fires the
 * callback once. When Dispose has started scene unloads, the next DoLoad waits until OnSceneUnload
 * has counted them all down.
 */
using MMO.Game.PathFinder;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using Zero.TelnoLio.Base;
using Zero.TelnoLio.Utils;

namespace Zero.TelnoLio.Game
{
    public class MapItem
    {
        private MapData _md;
        private string _sceneName;

        /// <summary>
        /// Set only after DoLoad has started every job; _JobDone ignores completions while it is
        /// false.
        /// </summary>
        private bool _loading;
        private bool _done;

        private string _mapPath;
        /// <summary>
        /// _mapItem is the displayed scene and _cacheMapItem a loaded scene kept aside; cache loads
        /// and Dispose swap the two.
        /// </summary>
        private LoadSceneItem _mapItem;
        private LoadSceneItem _cacheMapItem;
        private bool _mapOK;

        private string _navMeshPath;
        private ResItem _navMeshItem;
        private bool _navMeshOK;

        private string _navMeshLinkPath;
        private ResItem _navMeshLinkItem;
        private bool _navMeshLinkOK;

        private string _minimapPath;
        private ResItem _minimapItem;
        private bool _minimapOK;
        private bool _hasMinimap;
        /// <summary>
        /// Filled by InitMatrix4x4; the matrices stay zero until a minimap loads.
        /// </summary>
        private float _fov;

        private Matrix4x4 _worldToCamera;
        private Matrix4x4 _cameraToWorld;
        private Matrix4x4 _projection;

        private Action _action;
        /// <summary>
        /// Keyed by child name or caller id; Dispose clears it without destroying the objects.
        /// </summary>
        private Dictionary<string, GameObject> _obstacles;

        public static bool SetSceneItemCacheMode(bool cache)
        {
            return LoadSceneItem.SetCacheMode(cache);
        }

        public static bool PreloadSceneItem(string path)
        {
            return LoadSceneItem.PreloadSceneItem(path);
        }

        /// <summary>
        /// _loadAfterDisposed marks a DoLoad that waits for unloads, and _unloadSceneCnt counts the
        /// OnSceneUnload calls still expected while _unloadingScene is true.
        /// </summary>
        private bool _loadAfterDisposed = false;
        private bool _unloadingScene = false;
        private int _unloadSceneCnt = 0;

        public MapItem()
        {
            _done = false;
            _loading = false;
            _obstacles = new Dictionary<string, GameObject>();

            _worldToCamera = Matrix4x4.zero;
            _cameraToWorld = Matrix4x4.zero;
            _projection = Matrix4x4.zero;
        }

        public bool Done
        {
            get { return _done; }
        }

        public float Fov
        {
            get { return _fov; }
        }
        public Matrix4x4 WorldToCamera
        {
            get { return _worldToCamera; }
        }

        public Matrix4x4 CameraToWorld
        {
            get { return _cameraToWorld; }
        }

        public Matrix4x4 Projection
        {
            get { return _projection; }
        }

        public void AddCallBack(Action callBack)
        {
            if (_action == null)
            {
                _action = callBack;
            }
            else
                _action += callBack;
        }

        public string Name
        {
            get
            {
                if (_mapItem != null)
                    return _mapItem.GetSceneName();
                else
                    return "No Name";
            }
        }

        private void SetSceneName()
        {
            if (_md != null && !String.IsNullOrEmpty(_md.MapPath))
            {
                // Keeps the text after the last '/', so "Maps/Town" gives "Town"; with no '/' the
                // index is -1 and the whole path is kept.
                int index = _md.MapPath.LastIndexOf('/');
                _sceneName = _md.MapPath.Substring(index + 1);
            }
            else
            {
                ZLogger.Error("Set SceneName When _md is nil or _md.MapPath is nil");
            }
        }

        private string GetSceneName(string scenePath)
        {
            if (String.IsNullOrEmpty(scenePath))
                return null;

            // Unlike SetSceneName, returns null when there is no '/' or the path ends with one,
            // e.g. "Maps/".
            int index = scenePath.LastIndexOf('/');
            if (index != -1 && index < scenePath.Length - 1)
            {
                return scenePath.Substring(index + 1);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 加载的是一样地图
        /// </summary>
        /// <returns></returns>
        private bool GetSameMapFlag()
        {
            return _md != null && !String.IsNullOrEmpty(_md.MapPath) && _mapItem != null && _mapItem.MapPath == _md.MapPath;
        }

        /// <summary>
        /// 在交换缓存和地图（下一个地图加载完成后放到缓存）
        /// </summary>
        /// <returns></returns>
        private bool GetToCacheFlag()
        {
            return _md != null && !String.IsNullOrEmpty(_md.CachePath) && _mapItem != null && _mapItem.MapPath == _md.CachePath;
        }

        /// <summary>
        /// 从缓存加载场景
        /// </summary>
        /// <returns></returns>
        public bool GetLoadFromCacheFlag()
        {
            // True when the current scene finished loading or none exists, the target differs from
            // it, and the cache slot holds the target path.
            return (_mapOK || _mapItem == null) && (_md != null && !String.IsNullOrEmpty(_md.MapPath) && !GetSameMapFlag() && _cacheMapItem != null) && _cacheMapItem.MapPath == _md.MapPath;
        }

        /// <summary>
        /// 没有缓存
        /// </summary>
        /// <returns></returns>
        private bool GetNoCacheFlag()
        {
            return _md == null || (_md != null && String.IsNullOrEmpty(_md.CachePath));
        }

        /// <summary>
        /// Replaces any callbacks added earlier with MD.CallBack, then decides how much of the
        /// current state to dispose.
        /// </summary>
        public void StartLoad(MapData MD)
        {
            _action = MD.CallBack;
            _md = MD;
            SetSceneName();

            // A load already waiting on unloads reads the new _md when it runs, so only the
            // request is swapped.
            if (_loadAfterDisposed)
                return;

            var nothingLoaded = _mapItem == null && _cacheMapItem == null;
            var sameMapFlag = GetSameMapFlag();//跳转到相同地图时
            var FromCacheFlag = GetLoadFromCacheFlag();
            // UpdateCacheState will move the current scene into the empty cache slot instead of
            // unloading it.
            var currentGoesToCache = !GetNoCacheFlag() && _mapOK && _cacheMapItem == null;
            var replacesScene = !sameMapFlag && !FromCacheFlag;
            // Defers when unloads are pending, or when a new scene is needed and the current one
            // will be unloaded. For example, with no cache path, current map A and target B,
            // replacesScene is true and currentGoesToCache false, so DoLoad waits for A to unload.
            _loadAfterDisposed = _unloadingScene || (replacesScene && !currentGoesToCache && !nothingLoaded);

            // The scene stays for same-map and cache loads; path-finding data and resources are
            // released in every case.
            Dispose(replacesScene);

            if (!_loadAfterDisposed)
            {
                DoLoad();
            }
        }

        /// <summary>
        /// Swaps the two items, shows the new current scene's root objects and hides those of the
        /// scene now cached.
        /// </summary>
        private void LoadSceneFromCache()
        {
            var temp = _cacheMapItem;
            _cacheMapItem = _mapItem;
            _mapItem = temp;
            if (_mapItem == null)
            {
                ZLogger.Error("_mapItem is Null!!!");
            }
            else
            {
                _mapItem.SetSceneActiveState(true);
                SetRootGoState(_mapItem.MapPath, true);
                if (_cacheMapItem != null)
                {
                    SetRootGoState(_cacheMapItem.MapPath, false);
                }
            }
        }

        private void UnloadOtherScene()
        {
            // Acts only for requests that affect navigation: unloads every other loaded scene
            // whose name starts with "u_s" and logs if the target is loaded more than once.
            if (_md.EffectNavMesh == false)
                return;

            int sameMapCnt = 0;
            for (int i = 0; i < SceneManager.sceneCount; ++i)
            {
                Scene scene = SceneManager.GetSceneAt(i);
                if (scene.IsValid() && scene.isLoaded && scene.name != _sceneName&&scene.name.StartsWith("u_s"))
                {
                    SceneManager.UnloadSceneAsync(scene.name);
                }
                if (scene.IsValid() && scene.isLoaded && scene.name == _sceneName)
                {
                    sameMapCnt++;
                }
            }
            if (sameMapCnt > 1)
            {
                ZLogger.Error("More than one same scene, sceneName is {0}", sameMapCnt);
            }
        }

        private void OnSceneUnload(bool flag)
        {
            // A call with no unload pending is logged and ignored, so the counter cannot go below
            // zero.
            if (!_unloadingScene || _unloadSceneCnt == 0)
            {
                ZLogger.Error("Wrong Unload State, unloadingScene is {0}, unloadSceneCnt is {1}", _unloadingScene, _unloadSceneCnt);
                return;
            }

            if (_unloadingScene)
            {
                _unloadSceneCnt--;
                if (_unloadSceneCnt == 0)
                    _unloadingScene = false;
            }

            // Continues only after the last pending unload, and only when a load was deferred.
            if (_unloadingScene || !_loadAfterDisposed)
                return;

            // Cleared before DoLoad, so a StartLoad made from a callback that DoLoad completes at
            // once is loaded too.
            _loadAfterDisposed = false;
            DoLoad();
        }

        private void DoLoad()
        {
            // Clearing _loading first keeps completions that arrive synchronously from LoadRes out
            // of _Combine until every job has started; the final _JobDone then finishes the load
            // when all jobs already completed or none was needed.
            _loading = false;
            _done = false;

            _mapPath = _md.MapPath;
            // An empty map path needs no scene, so that job counts as done.
            if (String.IsNullOrEmpty(_mapPath))
                _mapOK = true;
            else
            {
                // The scene stays in place and _mapOK keeps its earlier value, because
                // Dispose(false) does not reset it.
                if (GetSameMapFlag())//不会是 DestroyImmediate 后同名场景
                {
                }
                else
                {
                    if (GetLoadFromCacheFlag())
                    {
                        LoadSceneFromCache();
                        _mapOK = true;
                    }
                    else
                    {
                        _mapOK = false;
                        _mapItem = new LoadSceneItem(_mapPath, _MapOK, _MapFail);
                        _mapItem.StartLoad();
                    }
                }
            }

            _navMeshPath = _md.NavMeshPath;
            // A missing path counts as a finished job; the same holds for the link and the minimap
            // below.
            if (String.IsNullOrEmpty(_navMeshPath))
            {
                _navMeshOK = true;
            }
            else
            {
                _navMeshOK = false;
                ResManager.Instance.LoadRes(_navMeshPath, _NavMeshOK);
            }

            _navMeshLinkPath = _md.NavMeshLinkPath;
            if (String.IsNullOrEmpty(_navMeshLinkPath))
            {
                _navMeshLinkOK = true;
            }
            else
            {
                _navMeshLinkOK = false;
                ResManager.Instance.LoadRes(_navMeshLinkPath, _NavMeshLinkOK);
            }

            _minimapPath = _md.MinimapPath;
            if (String.IsNullOrEmpty(_minimapPath))
            {
                _minimapOK = true;
                _hasMinimap = false;
            }else{
                // _hasMinimap becomes true only when _MinimapOK receives an item.
                _minimapOK = false;
                _hasMinimap = false;
                ResManager.Instance.LoadRes(_minimapPath, _MinimapOK);
            }

            _loading = true;
            _JobDone();
        }

        /// <summary>
        /// A failed map or nav mesh load releases everything but still fires the callback; Done
        /// stays false afterwards.
        /// </summary>
        private void _Crash()
        {
            Dispose();
            if (_action != null)
            {
                var action = _action;
                _action = null;
                action();
            }
        }

        private void _MapOK(UnityEngine.Object obj)
        {
            _mapOK = true;
            _JobDone();
        }

        private void _MapFail()
        {
            _Crash();
        }

        private void _NavMeshOK(LoadResult lr)
        {
            // A missing nav mesh is fatal, while a missing link or minimap below is tolerated and
            // just leaves that data out.
            if (lr.item != null)
            {
                _navMeshOK = true;
                _navMeshItem = lr.item;
                _JobDone();
            }
            else
                _Crash();
        }

        private void _NavMeshLinkOK(LoadResult lr)
        {
            if (lr.item != null)
            {
                _navMeshLinkOK = true;
                _navMeshLinkItem = lr.item;
                _JobDone();
            }
            else
            {
                _navMeshLinkOK = true;
                _JobDone();
            }
        }

        private void _MinimapOK(LoadResult lr)
        {
            if (lr.item != null)
            {
                _hasMinimap = true;
                _minimapOK = true;
                _minimapItem = lr.item;
                _JobDone();
            }
            else
            {
                _hasMinimap = false;
                _minimapOK = true;
                _JobDone();
            }
        }

        private void _JobDone()
        {
            // Every job flag must be set, and DoLoad must have finished starting the jobs.
            if (!_loading || !_mapOK || !_navMeshOK || !_navMeshLinkOK || !_minimapOK)
                return;
            _Combine();
        }

        private void _Combine()
        {
            _loading = false;
            _done = true;

            if (_navMeshItem != null)
            {
                NavMeshData navData = _navMeshItem.res as NavMeshData;
                PathFinder.Instance.SetGraphData(navData);
            }

            if (_navMeshLinkItem != null)
            {
                PathFinder.Instance.AddNavMeshLink((_navMeshLinkItem.res as TextAsset).bytes);
            }

            // Activates the scene only when the request asks for it, and hides the cached scene's
            // root objects so only one map shows.
            if (_md.AfterLoadActive && _mapItem != null)
            {
                _mapItem.SetSceneActiveState(true);

                if (_cacheMapItem != null)
                {
                    SetRootGoState(_cacheMapItem.MapPath, false);
                }
            }

            // These bytes supply the camera matrices used by GetOnScreenPos and RayFromMatrix4x4.
            if (_minimapItem != null)
            {
                InitMatrix4x4((_minimapItem.res as TextAsset).bytes);
            }
            // Obstacles are gathered from whichever scene is active now and all start hidden until
            // SetObstacleState enables them.
            InitObs();
            HideObstacles();

            // Cleared before invoking, so the callback runs only once.
            if (_action != null)
            {
                var action = _action;
                _action = null;
                action();
            }

        }

        private void InitMatrix4x4(byte[] bytes)
        {
            MemoryStream ms = new MemoryStream(bytes);
            BinaryReader branchMinimapData = new BinaryReader(ms);

            // BinaryReader.ReadString reads a length-prefixed string, which holds the minimap
            // JSON.
            string tmp = branchMinimapData.ReadString();
            MinimapJson newTmp = MinimapJson.FromJson(tmp);
            _fov = newTmp.fov;
            _worldToCamera = newTmp.worldToCamera;
            _cameraToWorld = newTmp.cameraToWorld;
            _projection = newTmp.projection;

            ms.Close();
            ms.Dispose();
            branchMinimapData.Close();
        }

        public Vector2 GetOnScreenPos(Vector3 scenePos, int screenW, int screenH)
        {
            // Returns zero when no minimap data was loaded.
            if (!_hasMinimap || !_minimapOK || _minimapPath == "")
            {
                return Vector2.zero;
            }

            return MapUtil.OnScreenPos(_worldToCamera, _projection, scenePos, screenW, screenH);
        }

        public bool RayFromMatrix4x4(int x, int y, int screenW, int screenH, out Vector3 groundPos)
        {
            // Has no minimap check; before a minimap loads, the matrices are zero.
            return MapUtil.RayFromMatrix4x4(_cameraToWorld, _fov, x, y, screenW, screenH, out groundPos);
        }

        /// <summary>
        /// Collects the children of each root object named "Obstacles" in the active scene; for a
        /// repeated name, the first child is kept.
        /// </summary>
        private void InitObs()
        {
            _obstacles.Clear();
            Scene scene = SceneManager.GetActiveScene();
            GameObject[] arr = scene.GetRootGameObjects();
            string name = "Obstacles";
            for (int i = 0; i < arr.Length; ++i)
            {
                GameObject go = arr[i];
                if (go.name != name)
                    continue;

                for (int j = 0,cnt=go.transform.childCount; j < cnt; ++j)
                {
                    Transform tr = go.transform.GetChild(j);
                    string obsName = tr.name;
                    if (!_obstacles.ContainsKey(obsName))
                    {
                        _obstacles.Add(obsName, tr.gameObject);
                    }
                    else
                    {
                        ZLogger.Warning("Has more than one obstacle with name {0}", tr.name);
                    }
                }
            }
        }

        public bool HasObstacle(string id)
        {
            return _obstacles.ContainsKey(id);
        }

        /// <summary>
        /// Creates a carving box obstacle at world position pos; with carveOnlyStationary and zero
        /// time to stationary, it carves as soon as it is still. An existing id is left unchanged.
        /// </summary>
        public void AddBosObstacle(string id, Vector3 pos, Vector3 size)
        {
            if (!_obstacles.ContainsKey(id))
            {
                // GameObject.Find returns only active objects, so without an active Obstacles
                // object the new one stays at the top level.
                GameObject rootGo = GameObject.Find("Obstacles");

                GameObject go = new GameObject(id);
                if (rootGo != null)
                {
                    go.transform.SetParent(rootGo.transform);
                }
                go.transform.position = pos;

                NavMeshObstacle obs = go.AddComponent<NavMeshObstacle>();
                obs.shape = NavMeshObstacleShape.Box;
                obs.carving = true;
                obs.carvingTimeToStationary = 0f;
                obs.carveOnlyStationary = true;
                obs.size = size;

                _obstacles.Add(id, go);
            }
            else
            {
                ZLogger.Warning("Already has obstacle with id {0}", id);
            }
        }

        /// <summary>
        /// Works like AddBosObstacle but builds a capsule with the given radius.
        /// </summary>
        public void AddCapsuleObstacle(string id, Vector3 pos, float radius)
        {
            if (!_obstacles.ContainsKey(id))
            {
                GameObject rootGo = GameObject.Find("Obstacles");
                GameObject go = new GameObject(id);
                if (rootGo != null)
                {
                    go.transform.SetParent(rootGo.transform);
                }
                go.transform.position = pos;

                NavMeshObstacle obs = go.AddComponent<NavMeshObstacle>();
                obs.shape = NavMeshObstacleShape.Capsule;
                obs.carving = true;
                obs.carvingTimeToStationary = 0f;
                obs.carveOnlyStationary = true;
                obs.radius = radius;

                _obstacles.Add(id, go);
            }
            else
            {
                ZLogger.Warning("Already has obstacle with id {0}", id);
            }
        }

        public void UpdateObstacle(string id, Vector3 pos, float size)
        {
            if (!_obstacles.ContainsKey(id))
            {
                ZLogger.Warning("Already has obstacle with id {0}", id);
            }
            else
            {
                // Moves the object in its parent's local space, unlike the world-space placement
                // used on creation, and sets the obstacle radius.
                _obstacles[id].transform.localPosition = pos;
                var obs = _obstacles[id].GetComponent<NavMeshObstacle>();
                obs.radius = size;
            }
        }

        public void RemoveObstacle(string id)
        {
            if (_obstacles.ContainsKey(id))
            {
                // DestroyImmediate removes the object at once rather than at the end of the frame.
                GameObject.DestroyImmediate(_obstacles[id]);
                _obstacles.Remove(id);
            }
            else
            {
                ZLogger.Warning("Remove Obstacle fail, id is {0}", id);
            }
        }

        public void HideObstacles()
        {
            var it = _obstacles.GetEnumerator();
            while (it.MoveNext())
            {
                var go = it.Current.Value;
                go.SetActive(false);
            }
        }

        public bool SetObstacleState(string id, bool state)
        {
            if (!_obstacles.ContainsKey(id))
                return false;
            _obstacles[id].SetActive(state);
            return true;
        }

        /// <summary>
        /// Does nothing unless jobs are in flight; withdraws pending resource requests by path and
        /// handler, but the scene load is not cancelled here.
        /// </summary>
        private void _Cancel()
        {
            if (!_loading) return;
            _loading = false;

            if (!String.IsNullOrEmpty(_navMeshPath))
            {
                ResManager.Instance.CancelLoadRes(_navMeshPath, _NavMeshOK);
            }
            if (!String.IsNullOrEmpty(_navMeshLinkPath))
            {
                ResManager.Instance.CancelLoadRes(_navMeshLinkPath, _NavMeshLinkOK);
            }
            if (!String.IsNullOrEmpty(_minimapPath))
            {
                ResManager.Instance.CancelLoadRes(_minimapPath, _MinimapOK);
            }
        }

        /// <summary>
        /// Turns every root object of a loaded scene, found by name, on or off; logs when that
        /// scene is not loaded.
        /// </summary>
        private void SetRootGoState(string mapPath, bool state)
        {
            string name = GetSceneName(mapPath);
            if (String.IsNullOrEmpty(name))
                return;

            Scene scene = SceneManager.GetSceneByName(name);
            if (scene.IsValid() && scene.isLoaded)
            {
                GameObject[] arr = scene.GetRootGameObjects();
                for (int i = 0; i < arr.Length; ++i)
                {
                    arr[i].SetActive(state);
                }
            }
            else
            {
                ZLogger.Error("Scene is not valid or is not loaded, sceneName is {0}", name, scene.IsValid(), scene.isLoaded);
            }
        }

        /// <summary>
        /// [!需要下一图加载完成调用]当缓存和当前场景一样或缓存为空时不用在切图时再次Push
        /// </summary>
        /// <returns></returns>
        public bool IsPushToCache()
        {
            if (GetNoCacheFlag())
            {
                return false;
            }

            // Caching is on, so the result is true unless the cache slot already holds the
            // request's cache path.
            bool sameFlag = (_cacheMapItem != null && !String.IsNullOrEmpty(_cacheMapItem.MapPath) && _cacheMapItem.MapPath == _md.CachePath);
            return !sameFlag;
        }

        /// <summary>
        ///  更新显示的场景和缓存场景
        /// </summary>
        private void UpdateCacheState()
        {
            if (GetNoCacheFlag() || !_mapOK)
                return;
            bool sameFlag = (_cacheMapItem != null && !String.IsNullOrEmpty(_cacheMapItem.MapPath) && _cacheMapItem.MapPath == _md.CachePath);

            // For example, with cache path A, current scene A and an empty cache, the swap moves A
            // into the cache and leaves _mapItem null, so nothing is unloaded.
            if (!sameFlag)
            {
                var temp = _cacheMapItem;
                _cacheMapItem = _mapItem;
                _mapItem = temp;
            }
        }

        /// <summary>
        /// 销毁mapItem缓存导航数据等
        /// </summary>
        /// <param name="disposeMap">支持使用缓存跳转</param>
        public void Dispose(bool disposeMap = true)
        {
            // Cancelling first keeps pending loads from completing into the state being cleared.
            _Cancel();
            _done = false;
            _loading = false;
            // Only forgets the entries; the objects belong to the scene.
            _obstacles.Clear();

            if (disposeMap)
            {
                UpdateCacheState();


                _mapPath = null;
                _mapOK = false;
                // With caching off, any leftover cached scene is unloaded as well.
                bool destroyCache = GetNoCacheFlag() && _cacheMapItem != null;
                if (_mapItem != null || destroyCache)
                {
                    // One count per scene handed to Dispose, each matched by one OnSceneUnload
                    // call.
                    if (_mapItem != null)
                        _unloadSceneCnt++;
                    if (destroyCache)
                        _unloadSceneCnt++;
                    // Set before the Dispose calls so an unload reported synchronously still
                    // passes OnSceneUnload's check.
                    _unloadingScene = true;
                    if (_mapItem != null)
                    {
                        _mapItem.Dispose(OnSceneUnload);
                        _mapItem = null;
                    }
                    if (destroyCache)
                    {
                        _cacheMapItem.Dispose(OnSceneUnload);
                        _cacheMapItem = null;
                    }
                }
            }


            // Graph data is cleared only for requests that affect navigation.
            if (_md != null && _md.EffectNavMesh)
            {
                PathFinder.Instance.ClearGraphData();
            }

            _navMeshOK = false;
            _navMeshPath = null;
            // ReleaseRef drops this item's hold on each loaded resource before the field is
            // cleared.
            if (_navMeshItem != null)
            {
                _navMeshItem.ReleaseRef();
                _navMeshItem = null;
            }
            _navMeshLinkOK = false;
            _navMeshLinkPath = null;
            if (_navMeshLinkItem != null)
            {
                _navMeshLinkItem.ReleaseRef();
                _navMeshLinkItem = null;
            }

            _hasMinimap = false;
            _minimapOK = false;
            _minimapPath = null;
            if (_minimapItem != null)
            {
                _minimapItem.ReleaseRef();
                _minimapItem = null;
            }
        }
    }
}
