/*
 * Tests the small helpers shared by Lua and C#: hashing and pattern checks, the string id table,
 * binary serialization, reflection by name, per-frame time snapshots, vector rotation, and bounds
 * and hierarchy helpers. It also covers the coroutine stage runner, the FPS overlay, a behaviour
 * that logs its path when destroyed and components that hold references. Tests that touch the
 * engine start with TestEnv.Fresh and advance time with EngineLoop.Step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using MMO;
using UnityEngine;
using XLua;
using Xunit;
using Zero.TelnoLio.Base;
using Zero.TelnoLio.Game;
using Zero.TelnoLio.Utils;

namespace Game.Tests
{
    // The helpers Lua and C# call, one test per family.
    public class HelperTests
    {
        /// <summary>
        /// Target for the reflection test: an instance field, a static field and an instance method
        /// that adds to hp and returns the new value.
        /// </summary>
        public class Sample
        {
            public int hp = 3;
            public static string kind = "npc";
            public int Heal(int v) { hp += v; return hp; }
        }

        [Fact]
        public void StringHelpersHashMatchAgainstLuaPatternsAndKeepTheIdTable()
        {
            // GetMD5 must give the lowercase hex MD5 of the UTF-8 bytes; the non-ASCII text checks
            // that multi-byte characters are hashed as UTF-8.
            Assert.Equal(Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes("名字a"))).ToLowerInvariant(), LuaMD5.GetMD5("名字a"));
            using (LuaEnv env = new LuaEnv())
            {
                // The pattern list comes from a Lua table with two array entries and one keyed
                // entry.
                RegexUtils.InitPatternList((LuaTable)env.DoString("return { 'ba+d', '^evil', word = 'fine' }")[0]);
                Assert.True(RegexUtils.CheckMatch("so baaad"));
                // '^evil' is anchored and misses, and the keyed value 'fine' does not produce a
                // match either.
                Assert.False(RegexUtils.CheckMatch("not evil, fine"));
                // Given an unbalanced pattern "(" explicitly, the check returns false instead of
                // throwing.
                Assert.False(RegexUtils.CheckMatch("x", "("));
            }
            int a = StrForCS.AddStr("sword"), b = StrForCS.AddStr("shield");
            // Ids are handed out consecutively, and GetAllStr is indexed by the same ids.
            Assert.Equal(a + 1, b);
            Assert.Equal("sword", StrForCS.GetStr(a));
            Assert.Equal("shield", StrForCS.GetAllStr()[b]);
        }

        [Fact]
        public void SerializerSavesLoadsAndRoundTripsBytes()
        {
            string path = Path.Combine(TestEnv.Fresh(), "save", "new", "dict.bin");
            // The file goes two folders below the fresh root; loading it back gives the same
            // dictionary.
            SerializerUtils.SaveFile(new Dictionary<string, int> { { "level", 7 } }, path);
            Assert.Equal(7, ((Dictionary<string, int>)SerializerUtils.LoadFile(path))["level"]);
            // A file that is not there loads as null, and serializing null gives null.
            Assert.Null(SerializerUtils.LoadFile(path + ".missing"));
            byte[] bytes = SerializerUtils.BinarySerialize(new List<string> { "a", "b" });
            Assert.Equal(new List<string> { "a", "b" }, SerializerUtils.BinaryDerialize(bytes));
            Assert.Null(SerializerUtils.BinarySerialize(null));
        }

        [Fact]
        public void ObjRefHelperGetsSetsAndInvokesByName()
        {
            Sample s = new Sample();
            Assert.True(ObjRefHelper.SetFieldValue(s, "hp", 10));
            Assert.Equal(10, ObjRefHelper.GetFieldValue(s, "hp"));
            object value;
            // A field that does not exist gives false rather than an exception.
            Assert.False(ObjRefHelper.TryGetFieldValue(s, "mp", out value));
            Assert.True(ObjRefHelper.TryGetStaticFieldValue(typeof(Sample), "kind", out value));
            Assert.Equal("npc", value);
            Assert.True(ObjRefHelper.TryInvoke(s, "Heal", out value, 5));
            // Heal(5) on hp 10 returns 15.
            Assert.Equal(15, value);
            // The static method is found from the full type name given as a string;
            // "900150983cd24fb0d6963f7d28e17f72" is the MD5 of "abc".
            Assert.True(ObjRefHelper.TryInvokeStatic("Zero.TelnoLio.Utils.LuaMD5", "GetMD5", out value, "abc"));
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", value);
            Assert.False(ObjRefHelper.TryInvokeStatic(typeof(Sample), "Nothing", out value));
        }

        [Fact]
        public void TimeSnapshotTransformBoundsAndHierarchyHelpers()
        {
            TestEnv.Fresh();
            BaseModule module = new BaseModule();
            EngineLoop.Step(0.25f);
            // Update copies Time.time and the step's delta into TimeHelper.
            module.Update();
            Assert.Equal(Time.time, TimeHelper.curTime);
            Assert.Equal(0.25f, TimeHelper.curDeltaTime);
            EngineLoop.Step(0.5f);
            // A step without Update leaves the snapshot at 0.25, so TimeHelper changes only when
            // the module updates.
            Assert.Equal(0.25f, TimeHelper.curDeltaTime);
            module.SetCanvasScale(new GameObject("scaler", typeof(UnityEngine.UI.CanvasScaler)).GetComponent<UnityEngine.UI.CanvasScaler>());
            module.SetCanvasScale(null); // a cleared scaler is not called on the next resize
            // Widening the screen by one pixel gives Update a changed resolution to react to.
            Screen.SetResolution(Screen.width + 1, Screen.height, false);
            module.Update();

            Vector3 v = new Vector3(1, 0, 2);
            // rotateByDir with back turns (1, 0, 2) into (-1, 0, -2), and with right turns forward
            // into (1, 0, 0) within rounding.
            Assert.Equal(new Vector3(-1, 0, -2), TransformUtil.rotateByDir(v, Vector3.back));
            Assert.True(Vector3.Distance(new Vector3(1, 0, 0), TransformUtil.rotateByDir(Vector3.forward, Vector3.right)) < 1e-4f);
            Assert.Equal(new Vector3(-1, 0, -2), TransformUtil.rotateByAngle(180, v, Vector3.right));
            // rotateByAngle with 90 and up turns (1, 0, 2) into (2, 0, -1), a quarter turn about
            // the y axis.
            Assert.True(Vector3.Distance(new Vector3(2, 0, -1), TransformUtil.rotateByAngle(90, v, Vector3.up)) < 1e-4f);

            GameObject root = new GameObject("root"), child = new GameObject("child"), leaf = new GameObject("leaf");
            child.transform.SetParent(root.transform);
            leaf.transform.SetParent(child.transform);
            child.transform.position = new Vector3(10, 0, 0);
            child.AddComponent<MeshFilter>().sharedMesh = new Mesh { bounds = new Bounds(Vector3.zero, Vector3.one * 2) };
            child.AddComponent<MeshRenderer>();
            root.AddComponent<MeshRenderer>();
            // child's mesh spans x 9 to 11 at position 10; a unit box at 11.5 spans 11 to 12 and
            // touches it, while one at 13 spans 12.5 to 13.5 and does not.
            Assert.True(BoundsHelper.MeshObjInBox(new Bounds(new Vector3(11.5f, 0, 0), Vector3.one), child));
            Assert.False(BoundsHelper.MeshObjInBox(new Bounds(new Vector3(13, 0, 0), Vector3.one), child));
            // leaf has no mesh, so even a box at the same place gives false.
            Assert.False(BoundsHelper.MeshObjInBox(new Bounds(new Vector3(10, 0, 0), Vector3.one), leaf));
            root.SetLayerRecursively(5);
            Assert.Equal(new[] { 5, 5, 5 }, new[] { root.layer, child.layer, leaf.layer });
            List<GameObject> found = new List<GameObject>();
            root.CollectGameObjectsHasComponent<MeshRenderer>(found);
            // child comes before root, so descendants are collected ahead of the object itself,
            // and leaf, with no renderer, is left out.
            Assert.Equal(new[] { child, root }, found);
        }

        [Fact]
        public void CoroutineFlowRunsStagesInOrderAndFinishesOnce()
        {
            TestEnv.Fresh();
            List<string> log = new List<string>();
            int finished = 0;
            IEnumerator Frames(string name, int frames)
            {
                log.Add(name + "+");
                for (int i = 0; i < frames; i++)
                    yield return null;
                log.Add(name + "-");
            }
            CoroutineFlow flow = new CoroutineFlow();
            // The first stage runs a and b side by side; b ends at once and a after 3 frames, and
            // only then does the second stage start c.
            flow.Start(new[]
            {
                new CoroutineFlow.CoroutineDelegate[] { () => Frames("a", 3), () => Frames("b", 0) },
                new CoroutineFlow.CoroutineDelegate[] { () => Frames("c", 1) },
            }, () => finished++);
            TestEnv.Until(() => finished > 0);
            // One more step shows the finish delegate does not run twice.
            EngineLoop.Step();
            Assert.Equal("a+ b+ b- a- c+ c-", string.Join(" ", log));
            Assert.Equal(1, finished);
            // A finish delegate may start the next flow on the same instance.
            flow.Start(new[] { new CoroutineFlow.CoroutineDelegate[] { () => Frames("d", 0) } },
                () => flow.Start(new[] { new CoroutineFlow.CoroutineDelegate[] { () => Frames("e", 1) } }, () => finished++));
            TestEnv.Until(() => finished > 1);
            Assert.EndsWith("d+ d- e+ e-", string.Join(" ", log));
        }

        private static void ClickGui(float x, float y)
        {
            // GUI y grows downward from the top while mouse y grows upward, so the point is
            // flipped; the button is held for one step and released on the next.
            Input.SetMousePosition(new Vector3(x, Screen.height - y, 0));
            Input.SetMouseButton(0, true);
            EngineLoop.Step(0.1f);
            Input.SetMouseButton(0, false);
            EngineLoop.Step(0.1f);
        }

        [Fact]
        public void FpsOverlayTogglesItsPanelMoreAndGc()
        {
            TestEnv.Fresh();
            GUI.contentColor = Color.white;
            FPS fps = new GameObject("fps").AddComponent<FPS>();
            Assert.Same(fps, FPS.instance);
            EngineLoop.Step(0.1f);
            Assert.Equal(Color.white, GUI.contentColor);
            // A click at GUI point (10, 10) leaves contentColor green after the next frame; one at
            // (10, 60) brings it back to white.
            ClickGui(10, 10);
            Assert.Equal(Color.green, GUI.contentColor);
            ClickGui(10, 60);
            Assert.Equal(Color.white, GUI.contentColor);
            EngineLoop.Step(1f);
            int gcs = GC.CollectionCount(2);
            // A click at (210, 10) runs at least one generation 2 collection, as
            // GC.CollectionCount(2) shows.
            ClickGui(210, 10);
            Assert.True(GC.CollectionCount(2) > gcs);
        }

        [Fact]
        public void GoProLogsTheDestroyedPathAndT4MTagsKeepTheirReferences()
        {
            TestEnv.Fresh();
            List<string> errors = new List<string>();
            Application.LogCallback onLog = (message, stack, type) => { if (type == LogType.Error) errors.Add(message); };
            Application.logMessageReceived += onLog;
            GameObject parent = new GameObject("Map"), victim = new GameObject("Npc"), quiet = new GameObject("Tree");
            victim.transform.SetParent(parent.transform);
            GoPro pro = victim.AddComponent<GoPro>();
            // Only the active GoPro logs on destroy: one error holding the hierarchy path Map/Npc
            // and each Desc line followed by a newline.
            pro.Active(true);
            pro.Desc("spawned");
            pro.Desc("hit");
            quiet.AddComponent<GoPro>().Desc("not active");
            UnityEngine.Object.Destroy(victim);
            UnityEngine.Object.Destroy(quiet);
            // Destroy takes effect on this step, which is when the error is logged.
            EngineLoop.Step();
            Application.logMessageReceived -= onLog;
            Assert.Single(errors);
            Assert.Contains("Map/Npc", errors[0]);
            Assert.Contains("spawned\nhit\n", errors[0]);

            GameObject prefab = PrefabFormat.Load("{\"name\":\"Plant\",\"components\":[{\"type\":\"MeshRenderer\"}," +
                "{\"type\":\"T4MBillBObjSC\",\"fields\":{\"Render\":\"@path:\",\"Transf\":\"@path:\"}},{\"type\":\"T4MPlantObjSC\"}," +
                "{\"type\":\"T4MPartSC\"}]}", null);
            // The references set in the prefab survive Instantiate and point at the copy's own
            // MeshRenderer and transform.
            GameObject plant = UnityEngine.Object.Instantiate(prefab);
            T4MBillBObjSC bill = plant.GetComponent<T4MBillBObjSC>();
            Assert.Same(plant.GetComponent<MeshRenderer>(), bill.Render);
            Assert.Same(plant.transform, bill.Transf);
            Assert.NotNull(plant.GetComponent<T4MPlantObjSC>());
            Assert.NotNull(plant.GetComponent<T4MPartSC>());
        }
    }
}
