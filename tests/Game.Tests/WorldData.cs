using System.IO;
using System.IO.Compression;
using System.Runtime.CompilerServices;
using System.Text;
using MMO;
using MMO.Game.PathFinder;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Zero.Plugins.Base;
using Zero.TelnoLio.Base;
using Zero.TelnoLio.Game;

namespace Game.Tests
{
    // Test data for the world tests (path finding, maps, plates, units, Duck loading): the project's layer and
    // navigation-area names, the scene objects UMain's modules find and a host ticking them, bundles of maps and models.
    internal static class WorldData
    {
        // Each Start gives a new number: resource paths of a test end with it (ResManager's pool outlives the engine reset).
        public static int N;

        // The game reads layer and area numbers once (LayerType, AreaType): name them before any test runs. String id 0
        // means "nothing" to Duck loading: Lua's first registered string is a placeholder.
        [ModuleInitializer]
        internal static void Names()
        {
            Player.Program.NameLayersAndAreas();
            RuntimeHelpers.RunClassConstructor(typeof(LayerType).TypeHandle);
            RuntimeHelpers.RunClassConstructor(typeof(AreaType).TypeHandle);
            if (Zero.TelnoLio.Utils.StrForCS.GetAllStr().Length == 0)
                Zero.TelnoLio.Utils.StrForCS.AddStr("");
        }

        // A fresh engine with empty version lists (every bundle read from StreamingAssets), the main camera,
        // URoot/UICamera and URoot/Canvas/NickLayer, and a host ticking the modules as UMain does.
        public static WorldHost Start()
        {
            TestEnv.Fresh();
            Player.Program.NameLayersAndAreas(); // EngineLoop.Reset forgets them
            N++;
            PathFinder.Instance.ClearGraphData();
            GameVersionMgr.Release();
            GameVersionMgr.Instance.InitLocalVersion("");
            GameVersionMgr.Instance.InitLoadVersion("");
            GameVersionMgr.Instance.MarkLoadDone();
            new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" };
            Transform root = new GameObject("URoot").transform;
            new GameObject("UICamera", typeof(Camera)).transform.SetParent(root);
            Transform canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas), typeof(CanvasScaler)).transform;
            canvas.SetParent(root);
            new GameObject("NickLayer", typeof(RectTransform)).transform.SetParent(canvas);
            return new GameObject("UMain").AddComponent<WorldHost>();
        }

        // Writes the bundle StreamingAssets/<path>.assetbundle; an entry's content is text or bytes.
        public static void Bundle(string path, params (string entry, object content)[] entries)
        {
            string file = Path.Combine(Application.streamingAssetsPath, path + ".assetbundle");
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.Delete(file);
            using (ZipArchive zip = ZipFile.Open(file, ZipArchiveMode.Create))
                foreach (var (entry, content) in entries)
                    using (Stream w = zip.CreateEntry(entry).Open())
                        w.Write(content as byte[] ?? Encoding.UTF8.GetBytes((string)content));
        }

        // A bundle at <path><N> whose main asset (<name><N><ext>) holds content, its path registered as Lua does; gives the id.
        public static int Asset(string path, string ext, string content, params (string entry, object content)[] more)
        {
            path += N;
            Bundle(path, System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Prepend(more, (Path.GetFileName(path) + ext, content))));
            return Zero.TelnoLio.Utils.StrForCS.AddStr(path);
        }

        static string V(float x, float y, float z) { return System.FormattableString.Invariant($"{{\"x\":{x},\"y\":{y},\"z\":{z}}}"); }

        static string Box(float cx, float sx, int area)
        {
            return "{\"center\":" + V(cx, 0, 0) + ",\"size\":" + V(sx, 2, 20) + ",\"area\":" + area + "}";
        }

        // 20 x 20 around the origin, heights -1..1: walkable x -10..-2 and 2..10 (a gap between), safe x -10..-6, z -2..2.
        public static readonly string NavMeshJson = "{\"center\":" + V(0, 0, 0) + ",\"size\":" + V(20, 2, 20) + ",\"areas\":["
            + Box(-6, 8, 0) + "," + Box(6, 8, 0) + ",{\"center\":" + V(-8, 0, 0) + ",\"size\":" + V(4, 2, 4) + ",\"area\":3}]}";

        // The map's NavMeshData, read from a bundle as the game's loads get it.
        public static NavMeshData NavData()
        {
            string root = TestEnv.Fresh();
            Player.Program.NameLayersAndAreas();
            PathFinder.Instance.ClearGraphData();
            string file = TestEnv.Bundle(Path.Combine(root, "nav.assetbundle"), ("nav.navmesh", NavMeshJson));
            return AssetBundle.LoadFromFile(file).LoadAsset<NavMeshData>("nav");
        }

        // A ground box collider on the "Walkable" layer, its top at height y, covering the map.
        public static GameObject Ground(float y = 0f)
        {
            GameObject go = new GameObject("Ground") { layer = LayerType.Layer_Walkable_L };
            go.transform.position = new Vector3(0, y - 0.5f, 0);
            go.AddComponent<BoxCollider>().size = new Vector3(20, 1, 20);
            return go;
        }

        // A map's bundles under MMO/Map/<name><N>: the scene (an "Obstacles" root holding "door" at (-5,0,0), the walkable
        // ground), its NavMeshData, link bytes and minimap bytes written from a camera 30 above the origin looking down.
        public static MapData Map(string name)
        {
            name += N;
            string dir = "MMO/Map/" + name;
            Bundle(dir, (name + ".scene", "[{\"name\":\"Obstacles\",\"children\":[{\"name\":\"door\",\"components\":[{\"type\":\"Transform\","
                + "\"fields\":{\"localPosition\":" + V(-5, 0, 0) + "}},{\"type\":\"NavMeshObstacle\",\"fields\":{\"shape\":\"Box\",\"carving\":true}}]}]},"
                + "{\"name\":\"Ground\",\"layer\":12,\"components\":[{\"type\":\"BoxCollider\",\"fields\":{\"center\":" + V(0, -0.5f, 0)
                + ",\"size\":" + V(20, 1, 20) + "}}]}]"));
            Bundle(dir + "_nav", (name + "_nav.navmesh", NavMeshJson));
            Bundle(dir + "_link", (name + "_link.bytes", Links((new Vector3(-2, 0, 0), new Vector3(2, 0, 0), true))));
            Camera cam = new GameObject("MinimapCamera").AddComponent<Camera>();
            cam.transform.position = new Vector3(0, 30, 0);
            cam.transform.eulerAngles = new Vector3(90, 0, 0);
            MemoryStream ms = new MemoryStream();
            new BinaryWriter(ms).Write(MinimapJson.ToJson(cam));
            Object.DestroyImmediate(cam.gameObject);
            Bundle(dir + "_mini", (name + "_mini.bytes", ms.ToArray()));
            return new MapData { MapPath = dir, NavMeshPath = dir + "_nav", NavMeshLinkPath = dir + "_link", MinimapPath = dir + "_mini", AfterLoadActive = true };
        }

        // Link bytes as the map tools write them: Int32 count, then one NavMeshLinkJson string each.
        public static byte[] Links(params (Vector3 start, Vector3 end, bool both)[] links)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            w.Write(links.Length);
            foreach (var (s, e, both) in links)
                w.Write("{\"startPoint\":" + V(s.x, s.y, s.z) + ",\"endPoint\":" + V(e.x, e.y, e.z) + ",\"bidirectional\":" + (both ? "true" : "false")
                    + ",\"positon\":" + V(0, 0, 0) + ",\"rotation\":{\"x\":0,\"y\":0,\"z\":0,\"w\":1}}");
            return ms.ToArray();
        }
    }

    // Ticks the game's modules as UMain does: BaseModule (resources, time), CameraModule, DuckModule.
    internal sealed class WorldHost : AppBase
    {
        protected override void AwakeProc()
        {
            UMainData.keepme = new GameObject("keepme");
            foreach (CAppModule m in new CAppModule[] { new BaseModule(), new CameraModule(), new DuckModule() })
            {
                m.Init();
                AddModule(m, true, false, false);
            }
        }
    }
}
