/*
 * Loads map bundles generated by WorldData.Map through MapItem.StartLoad, checking the active
 * scene, PathFinder's walkable graph and navmesh links, obstacles, minimap projection and the
 * cached-scene swap. The Load helper sets a counting CallBack on the MapData, starts the load and
 * steps until the first callback, returning the count so tests can check it fires once.
 * PathFinder.Instance is shared, so walkability reflects the last map loaded. The last two tests
 * cover MapUtil's static scene helpers, which depend on configuration set just before ClearData,
 * and LightMapRenderInfo's save and restore.
 */
using System.Collections.Generic;
using MMO.Game.PathFinder;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Zero.TelnoLio.Game;

namespace Game.Tests
{
    // MapItem as Lua drives a map switch, on map bundles the test writes (WorldData.Map), resources ticked by
    // BaseModule; MapUtil's scene helpers; LightMapRenderInfo.
    public class MapTests
    {
        private static int Load(MapItem map, MapData md)
        {
            int calls = 0;
            // Replaces any CallBack the MapData already had.
            md.CallBack = () => calls++;
            map.StartLoad(md);
            TestEnv.Until(() => calls > 0);
            return calls;
        }

        private static bool RootsActive(string scene)
        {
            // Checks the scene's first root object, which shows whether a cached scene is hidden
            // or shown.
            return SceneManager.GetSceneByName(scene + WorldData.N).GetRootGameObjects()[0].activeSelf;
        }

        [Fact]
        public void MapLoadsSceneNavMeshLinksAndMinimapThenCallsBack()
        {
            WorldData.Start();
            MapItem map = new MapItem();
            Assert.Equal(1, Load(map, WorldData.Map("u_s_a")));
            Assert.True(map.Done);
            Assert.Equal("u_s_a" + WorldData.N, map.Name);
            Assert.Equal(map.Name, SceneManager.GetActiveScene().name);
            Assert.True(PathFinder.Instance.IsWalkable(new Vector3(5, 0, 5)));
            // Point (2,0,0) is a navmesh link position read from the map's link data.
            Assert.True(PathFinder.Instance.IsNavMeshLinkPos(new Vector3(2, 0, 0)));
            Assert.True(map.HasObstacle("door"));
            // The door obstacle exists but starts hidden, so the spot behind it is still walkable.
            Assert.True(PathFinder.Instance.IsWalkable(new Vector3(-5, 0, 0)));
        }

        [Fact]
        public void ObstaclesCarveTheNavMeshWhileShown()
        {
            WorldData.Start();
            MapItem map = new MapItem();
            Load(map, WorldData.Map("u_s_o"));
            PathFinder pf = PathFinder.Instance;
            // Showing a named obstacle carves the navmesh, and the call returns true for a known
            // name.
            Assert.True(map.SetObstacleState("door", true));
            Assert.False(pf.IsWalkable(new Vector3(-5, 0, 0)));
            map.HideObstacles();
            Assert.True(pf.IsWalkable(new Vector3(-5, 0, 0)));
            map.AddBosObstacle("box", new Vector3(5, 0, 5), new Vector3(2, 2, 2));
            map.AddCapsuleObstacle("cap", new Vector3(5, 0, -5), 1);
            // A second capsule with the same name adds nothing, which is why (8,0,8) stays
            // walkable.
            map.AddCapsuleObstacle("cap", new Vector3(8, 0, 8), 1);
            Assert.NotNull(GameObject.Find("Obstacles/box"));
            Assert.False(pf.IsWalkable(new Vector3(5.5f, 0, 5.5f)));
            Assert.False(pf.IsWalkable(new Vector3(5, 0, -5.5f)));
            Assert.True(pf.IsWalkable(new Vector3(8, 0, 8)));
            // Moves the existing capsule and shrinks its radius to 0.5, so (8,0,-5.4), 0.4 from
            // the new centre, is blocked while the old spot opens.
            map.UpdateObstacle("cap", new Vector3(8, 0, -5), 0.5f);
            Assert.True(pf.IsWalkable(new Vector3(5, 0, -5)));
            Assert.False(pf.IsWalkable(new Vector3(8, 0, -5.4f)));
            map.RemoveObstacle("box");
            Assert.False(map.HasObstacle("box"));
            Assert.True(pf.IsWalkable(new Vector3(5.5f, 0, 5.5f)));
            // A removed name is no longer known, so setting its state returns false.
            Assert.False(map.SetObstacleState("box", true));
        }

        [Fact]
        public void SwitchingKeepsOneCachedSceneAndSwapsBackWithoutLoading()
        {
            WorldData.Start();
            MapItem map = new MapItem();
            MapData a = WorldData.Map("u_s_a"), b = WorldData.Map("u_s_b"), c = WorldData.Map("u_s_c");
            Load(map, a);
            // Loading 'b' with CachePath set to a's path keeps 'a' loaded but hides its roots.
            b.CachePath = a.MapPath;
            Load(map, b);
            Assert.False(RootsActive("u_s_a"));
            Assert.False(map.IsPushToCache());
            int scenes = SceneManager.sceneCount;
            a.CachePath = b.MapPath;
            Load(map, a);
            // Going back to the cached 'a' reactivates its scene instead of loading a new one, so
            // the scene count stays the same.
            Assert.Equal(scenes, SceneManager.sceneCount);
            Assert.Equal("u_s_a" + WorldData.N, SceneManager.GetActiveScene().name);
            Assert.True(RootsActive("u_s_a"));
            Assert.False(RootsActive("u_s_b"));
            Load(map, c);
            // A map with no CachePath unloads both earlier scenes.
            Assert.False(SceneManager.GetSceneByName("u_s_a" + WorldData.N).IsValid());
            Assert.False(SceneManager.GetSceneByName("u_s_b" + WorldData.N).IsValid());
            Assert.Equal("u_s_c" + WorldData.N, map.Name);
            // a switch back from the cache that waited for an unload may ask for the next map from its callback
            MapData e = WorldData.Map("u_s_e"), h = WorldData.Map("u_s_h"), i = WorldData.Map("u_s_i");
            e.CachePath = c.MapPath;
            Load(map, e);
            h.CachePath = e.MapPath;
            // 'h' is started without waiting, so the next StartLoad arrives while the switch is
            // still in progress.
            map.StartLoad(h);
            bool next = false;
            i.CallBack = () => next = true;
            // A request to return to the cached 'e', whose callback starts 'i' from inside the
            // callback.
            map.StartLoad(new MapData { MapPath = e.MapPath, AfterLoadActive = true, CallBack = () => map.StartLoad(i) });
            TestEnv.Until(() => next);
            Assert.Equal("u_s_i" + WorldData.N, map.Name);
        }

        [Fact]
        public void AMissingNavMeshEndsTheLoadWhileLinksAndMinimapAreOptional()
        {
            WorldData.Start();
            MapItem map = new MapItem();
            MapData md = WorldData.Map("u_s_f");
            md.NavMeshPath += "_none";
            // Without its navmesh the load still calls back once, but Done stays false.
            Assert.Equal(1, Load(map, md));
            Assert.False(map.Done);
            md = WorldData.Map("u_s_g");
            md.NavMeshLinkPath += "_none";
            md.MinimapPath += "_none";
            Load(map, md);
            Assert.True(map.Done);
            Assert.Empty(PathFinder.Instance.GetNavMeshLinkPoints());
            // With no minimap, projection returns Vector2.zero.
            Assert.Equal(Vector2.zero, map.GetOnScreenPos(Vector3.zero, 200, 100));
        }

        [Fact]
        public void MinimapProjectsToScreenAndRaysBackToTheGround()
        {
            WorldData.Start();
            MapItem map = new MapItem();
            Load(map, WorldData.Map("u_s_m"));
            Vector2 center = map.GetOnScreenPos(Vector3.zero, 200, 100);
            // The world origin lands at the centre of a 200x100 view: (100, 50).
            Assert.Equal(100f, center.x, 3);
            Assert.Equal(50f, center.y, 3);
            Assert.True(map.GetOnScreenPos(new Vector3(5, 0, 0), 200, 100).x > 100f);
            // A ray from the screen centre meets the ground (y = 0) close to the origin.
            Assert.True(map.RayFromMatrix4x4(100, 50, 200, 100, out Vector3 ground));
            Assert.Equal(0f, ground.y, 3);
            Assert.True(ground.magnitude < 0.5f);
            // The corner pixel's ray misses the ground, so the call returns false.
            Assert.False(map.RayFromMatrix4x4(0, 0, 200, 100, out ground));
        }

        [Fact]
        public void DisposeUnloadsTheSceneAndClearsTheGraph()
        {
            WorldData.Start();
            MapItem map = new MapItem();
            MapData md = WorldData.Map("u_s_d");
            Load(map, md);
            map.Dispose();
            // The scene unload completes over several frames, so the test steps until it is gone.
            TestEnv.Until(() => !SceneManager.GetSceneByName("u_s_d" + WorldData.N).IsValid());
            Assert.False(map.Done);
            Assert.False(map.HasObstacle("door"));
            Assert.False(PathFinder.Instance.IsWalkable(new Vector3(5, 0, 5)));
        }

        [Fact]
        public void MapUtilShowsHidesAndAnimatesSceneRoots()
        {
            WorldData.Start();
            string name = "u_s_stage" + WorldData.N;
            // The scene has a Stage root (Animator and Camera, with an Fx child) and an Obstacles
            // root with two NavMeshObstacle walls. In the controller, idle loops for 1 second, and
            // show runs for 2 seconds when click is true, then returns to idle.
            WorldData.Bundle("MMO/Map/" + name, (name + ".scene", "[{\"name\":\"Stage\",\"components\":[{\"type\":\"Animator\",\"fields\":"
                + "{\"runtimeAnimatorController\":\"@asset:stage\"}},{\"type\":\"Camera\"}],\"children\":[{\"name\":\"Fx\"}]},{\"name\":\"Obstacles\","
                + "\"children\":[{\"name\":\"w1\",\"components\":[{\"type\":\"NavMeshObstacle\"}]},{\"name\":\"w2\",\"components\":[{\"type\":\"NavMeshObstacle\"}]}]}]"),
                ("stage.controller", "{\"default\":\"idle\",\"states\":[{\"name\":\"idle\",\"length\":1,\"loop\":true},"
                + "{\"name\":\"show\",\"length\":2,\"next\":\"idle\",\"when\":{\"click\":true}}]}"));
            Load(new MapItem(), new MapData { MapPath = "MMO/Map/" + name, AfterLoadActive = true });
            MapUtil.ShowAnimation = "show";
            MapUtil.ClickAnimation = "click";
            MapUtil.ShowEffect_Path = "Stage/Fx";
            // ClearData runs after the static settings are set, so InitScene starts from empty
            // state.
            MapUtil.ClearData();
            Assert.True(MapUtil.InitScene(name, false, true));
            // A second InitScene on a scene already set up returns false.
            Assert.False(MapUtil.InitScene(name, false, true));
            Assert.False(MapUtil.GetGoActiveState("Stage"));
            Assert.True(MapUtil.SetSceneActiveState(name, true, false));
            // Showing the scene this way leaves the Stage/Fx effect inactive, while the animator
            // enters show.
            Assert.False(MapUtil.GetGoActiveState("Stage/Fx"));
            Animator anim = MapUtil.GetGoByPath("Stage", name).GetComponent<Animator>();
            Assert.Equal(Animator.StringToHash("show"), anim.GetCurrentAnimatorStateInfo(0).shortNameHash);
            // The 3 seconds equal show's 2 plus idle's 1.
            Assert.Equal(3f, MapUtil.GetGoAnimLen(anim.gameObject));
            Assert.Equal(2f, MapUtil.GetAnimatorClipLen(name, "Stage", "show"));
            anim.Play(Animator.StringToHash("idle"), 0, 0);
            MapUtil.ClickAnim(name);
            // One frame is enough for the click parameter to move idle to show.
            EngineLoop.Step();
            Assert.Equal(Animator.StringToHash("show"), anim.GetCurrentAnimatorStateInfo(0).shortNameHash);
            MapUtil.ResetCamera(anim.gameObject);
            // The culling mask keeps bit 0 and adds the map and T4M layers.
            Assert.Equal(1 | 1 << LayerType.Layer_Map_L | 1 << LayerType.Layer_T4M_L, anim.GetComponent<Camera>().cullingMask);
            // Only walls named in the list stay active.
            MapUtil.SetWalls(new List<string> { "w2" });
            Assert.False(MapUtil.GetGoActiveState("Obstacles/w1"));
            Assert.True(MapUtil.GetGoActiveState("Obstacles/w2"));
            MapUtil.SetCameraState(true);
            Assert.True(MapUtil.GetCameraState());
            MapUtil.SetCameraState(false);
            Assert.False(MapUtil.GetCameraState());
        }

        [Fact]
        public void LightmapDataSavedInTheEditorIsRestoredFromItsAsset()
        {
            WorldData.Start();
            GameObject root = new GameObject("Lit");
            MeshRenderer lit = new GameObject("a", typeof(MeshRenderer)).GetComponent<MeshRenderer>();
            lit.transform.SetParent(new GameObject("g").transform);
            lit.transform.parent.SetParent(root.transform);
            // 'b' is a second renderer with no lightmap data, used to check it is left alone.
            new GameObject("b", typeof(MeshRenderer)).transform.SetParent(root.transform);
            lit.lightmapIndex = 2;
            lit.lightmapScaleOffset = new Vector4(0.5f, 0.5f, 0, 0.5f);
            LightmapSettings.lightmapsMode = LightmapsMode.CombinedDirectional;
            LightMapRenderInfo saved = ScriptableObject.CreateInstance<LightMapRenderInfo>();
            // Records the lightmap index, scale-offset and lightmap mode of renderers under the
            // root.
            Assert.True(saved.SaveData(root));
            // The saved data is serialized with JsonUtility into a LightMap asset so it can be
            // read back from a bundle.
            WorldData.Bundle("MMO/Map/light", ("LightMap.asset", "{\"type\":\"Zero.TelnoLio.Game.LightMapRenderInfo\",\"fields\":" + JsonUtility.ToJson(saved) + "}"));
            // The live values are cleared so the restore has something to bring back.
            lit.lightmapIndex = -1;
            lit.lightmapScaleOffset = Vector4.zero;
            LightmapSettings.lightmapsMode = LightmapsMode.NonDirectional;
            AssetBundle.LoadFromFile(Application.streamingAssetsPath + "/MMO/Map/light.assetbundle").LoadAsset<LightMapRenderInfo>("LightMap").RestoreSettings(root.transform);
            Assert.Equal(2, lit.lightmapIndex);
            Assert.Equal(new Vector4(0.5f, 0.5f, 0, 0.5f), lit.lightmapScaleOffset);
            Assert.Equal(LightmapsMode.CombinedDirectional, LightmapSettings.lightmapsMode);
            Assert.Equal(-1, root.transform.GetChild(1).GetComponent<MeshRenderer>().lightmapIndex);
            // A hierarchy whose only renderer has lightmap index -1 gives nothing to save, so
            // SaveData returns false.
            Assert.False(ScriptableObject.CreateInstance<LightMapRenderInfo>().SaveData(root.transform.GetChild(1).gameObject));
        }
    }
}
