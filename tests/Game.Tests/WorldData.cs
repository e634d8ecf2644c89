using System.IO;
using System.Runtime.CompilerServices;
using MMO.Game.PathFinder;
using UnityEngine;
using UnityEngine.AI;
using Zero.TelnoLio.Game;

namespace Game.Tests
{
    // Test data for the world jobs (path finding, maps, plates, units, Duck loading): the project's layer and
    // navigation-area names, a map of two walkable halves with a safe corner, link and minimap bytes.
    internal static class WorldData
    {
        static readonly string[] Layers = { "Map", "AdditiveScene", "UIModel", "Role", "Walkable", "Not Walkable", "Flyable", "Ex1", "Ex2", "NoCamera", "T4M" };

        // The game reads layer and area numbers once (LayerType, AreaType): name them before any test runs.
        [ModuleInitializer]
        internal static void Names()
        {
            NameLayers();
            NavMesh.SetAreaName(3, "Safe");
            NavMesh.SetAreaName(4, "Flyable");
            RuntimeHelpers.RunClassConstructor(typeof(LayerType).TypeHandle);
            RuntimeHelpers.RunClassConstructor(typeof(AreaType).TypeHandle);
        }

        // EngineLoop.Reset forgets the layer names: the tag manager's names again, Map = 8 ... T4M = 18.
        public static void NameLayers()
        {
            for (int i = 0; i < Layers.Length; i++)
                LayerMask.SetLayerName(8 + i, Layers[i]);
        }

        static string V(float x, float y, float z) { return "{\"x\":" + x + ",\"y\":" + y + ",\"z\":" + z + "}"; }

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
            NameLayers();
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
}
