/*
 * Exercises DuckLoadMgr's result slots, simple loads, instance cache and empty-object pool, using
 * role and effect prefabs that WorldData writes for each test. Every test calls Start first,
 * because the Duck counters are static and keep their values between tests. A test then asks the
 * manager for a slot, passing a User that supplies both the distance check and the completion
 * calls. It steps frames until the User's OK count rises. Load wraps that pattern and ends with
 * Combine, since a slot shows a newly loaded object only after Combine.
 */
using UnityEngine;
using Xunit;
using Zero.TelnoLio.Game;
using Zero.TelnoLio.Utils;

namespace Game.Tests
{
    // Duck loading as Lua and the units call it, ticked by DuckModule, on prefab bundles the test writes.
    public class DuckLoadTests
    {
        // A user of a result slot standing at a point; counts its OK and Crash calls.
        private sealed class User : ILen, ILoad
        {
            /// <summary>
            /// The point that GetLen measures from; the distance test moves it past
            /// DuckDefine.loadDis to hold a load back.
            /// </summary>
            public Vector3 At;
            public int Oks, Crashes;

            /// <summary>
            /// Plain straight-line distance, so a User at the origin measures the transform's
            /// distance from the origin.
            /// </summary>
            public float GetLen(Transform tr) { return Vector3.Distance(At, tr.position); }
            public void OK() { Oks++; }
            /// <summary>
            /// The log text is ignored; only the number of calls matters to the tests.
            /// </summary>
            public void Crash(string log = "") { Crashes++; }
        }

        /// <summary>
        /// Writes a role prefab at MMO/Role/&lt;name&gt; and returns the id that WorldData.Asset
        /// hands back. The children argument is a comma-joined list of JSON objects placed inside
        /// the brackets, so "{\"name\":\"body\"}" gives the prefab one child named body.
        /// </summary>
        private static int Model(string name, string children = "")
        {
            return WorldData.Asset("MMO/Role/" + name, ".prefab", "{\"name\":\"" + name + "\",\"children\":[" + children + "]}");
        }

        // Starts a fresh Duck session: the global counters start at zero as at app start.
        private static void Start()
        {
            WorldData.Start();
            // loadCount is compared against DuckDefine.loadNum in the in-flight test, so a
            // leftover value could stall every load.
            DuckDefine.cacheCount = 0;
            DuckDefine.loadCount = 0;
            // Gives the cache room; the caching test lowers this limit to 0 to stop caching.
            DuckDefine.cacheMaxLimit = 100;
        }

        /// <summary>
        /// The OK count is read before ReadyToWork so the wait ends on this load's completion, even
        /// when the User already has OK calls from earlier loads.
        /// </summary>
        private static DuckResult Load(User user, int id, int resType = DuckDefine.ResType_Normal)
        {
            // The same User object is passed as both the length source and the load listener.
            DuckResult dr = DuckLoadMgr.Instance.GenDuckResult(user, user, resType);
            int oks = user.Oks;
            dr.ReadyToWork(id);
            TestEnv.Until(() => user.Oks > oks);
            dr.Combine();
            return dr;
        }

        [Fact]
        public void SimpleLoadHandsTheInstanceToTheCallback()
        {
            Start();
            int id = Model("m", "{\"name\":\"body\"}");
            Object got = null;
            int calls = 0;
            SmallDuck duck = DuckLoadMgr.Instance.SimpleLoad(new GameObject("user").transform, o => { got = o; calls++; });
            duck.ReadyToWork(id);
            TestEnv.Until(() => calls > 0);
            GameObject go = Assert.IsType<GameObject>(got);
            Assert.NotNull(go.transform.Find("body"));
            // The handed-over instance sits under the manager's cachePool transform.
            Assert.Equal(DuckLoadMgr.Instance.cachePool, go.transform.parent);
            duck.Del();
            // After Del, the next SimpleLoad returns the same SmallDuck even with null arguments,
            // so deleted ducks are pooled and reused.
            Assert.Same(duck, DuckLoadMgr.Instance.SimpleLoad(null, null));
        }

        [Fact]
        public void ASlotKeepsItsObjectUntilCombineSwapsInTheNextOne()
        {
            Start();
            int a = Model("a"), b = Model("b");
            User user = new User();
            DuckResult dr = Load(user, a);
            GameObject first = (GameObject)dr.ob;
            // using_path is the asset path plus the WorldData.N suffix that WorldData adds to
            // generated names.
            Assert.Equal("MMO/Role/a" + WorldData.N, dr.using_path);
            // Asking again for the id the slot already holds calls OK at once, without ticking a
            // frame.
            dr.ReadyToWork(a);
            Assert.Equal(2, user.Oks);
            dr.ReadyToWork(b);
            // A new request leaves ob on the old object, and it still does so after OK has fired,
            // until Combine runs.
            Assert.Same(first, dr.ob);
            TestEnv.Until(() => user.Oks == 3);
            Assert.Same(first, dr.ob);
            dr.Combine();
            Assert.StartsWith("b", dr.ob.name);
            // The 'a' instance replaced by Combine goes into the cache, so the count is 1.
            Assert.Equal(1, DuckDefine.cacheCount);
            // Id 0 completes at once; the Combine that follows empties the slot and caches 'b',
            // which makes the count 2.
            dr.ReadyToWork(0);
            Assert.Equal(4, user.Oks);
            dr.Combine();
            Assert.Null(dr.ob);
            Assert.Equal(2, DuckDefine.cacheCount);
            dr.Del();
            // Del returns the slot to a pool, so the next GenDuckResult hands back the same
            // object.
            Assert.Same(dr, DuckLoadMgr.Instance.GenDuckResult(user, user));
            DuckLoadMgr.Instance.Destroy();
            Assert.Equal(0, DuckDefine.cacheCount);
        }

        [Fact]
        public void AMissingResourceCrashesAndStillCompletes()
        {
            Start();
            User user = new User();
            // StrForCS.AddStr gives an id for a path that has no bundle, yet Load still returns,
            // so the User gets a Crash and an OK.
            DuckResult dr = Load(user, StrForCS.AddStr("MMO/Role/none"));
            Assert.Equal(1, user.Crashes);
            Assert.Null(dr.ob);
        }

        [Fact]
        public void OnlyUsersWithinLoadDistanceOfTheCameraGetInstances()
        {
            Start();
            int id = Model("far");
            User user = new User { At = new Vector3(0, 0, DuckDefine.loadDis + 5) };
            DuckResult dr = DuckLoadMgr.Instance.GenDuckResult(user, user);
            dr.ReadyToWork(id);
            // The predicate is never true, so all 60 frames run while the User stands too far
            // away.
            EngineLoop.RunUntil(() => false, 60);
            Assert.Equal(0, user.Oks);
            user.At = Vector3.zero;
            TestEnv.Until(() => user.Oks == 1);
        }

        [Fact]
        public void ReleasedInstancesAreReusedThenTrimmedWhenNoLongerWanted()
        {
            Start();
            int id = Model("c");
            DuckResult dr = Load(new User(), id);
            Object go = dr.ob;
            // Dispose puts the instance into the cache instead of destroying it.
            dr.Dispose();
            Assert.Equal(1, DuckDefine.cacheCount);
            DuckResult again = Load(new User(), id);
            Assert.Same(go, again.ob);
            again.Dispose();
            // After the second Dispose, the cached instance is destroyed once nothing asks for it.
            // Unity's == reports a destroyed object as null.
            TestEnv.Until(() => go == null, 3000);
            Assert.Equal(0, DuckDefine.cacheCount);
        }

        [Fact]
        public void InstancesAreNotCachedPastTheLimitOrWithoutCaching()
        {
            Start();
            DuckResult dr = Load(new User(), Model("d"), DuckDefine.ResType_NoCache);
            Object go = dr.ob;
            dr.Dispose();
            Assert.True(go == null);
            // With a limit of 0, even a normal resource type is destroyed on Dispose rather than
            // cached.
            DuckDefine.cacheMaxLimit = 0;
            dr = Load(new User(), Model("e"));
            go = dr.ob;
            dr.Dispose();
            Assert.True(go == null);
            Assert.Equal(0, DuckDefine.cacheCount);
        }

        [Fact]
        public void NoLoadStartsWhileTwoAreInFlight()
        {
            Start();
            User user = new User();
            DuckLoadMgr.Instance.GenDuckResult(user, user).ReadyToWork(Model("f"));
            // Pretends loadNum loads are already running; for 30 frames no new load starts, and
            // clearing the counter lets the waiting load proceed.
            DuckDefine.loadCount = DuckDefine.loadNum;
            EngineLoop.RunUntil(() => false, 30);
            Assert.Equal(0, user.Oks);
            DuckDefine.loadCount = 0;
            TestEnv.Until(() => user.Oks == 1);
        }

        [Fact]
        public void SkillEffectsStartWithTheirUpperLayersHidden()
        {
            Start();
            string layers = "{\"name\":\"1\"},{\"name\":\"2\"},{\"name\":\"3\"}";
            // Assets under MMO/Effect/Skill/ get the layer hiding. This prefab has exactly three
            // children named 1, 2 and 3.
            GameObject fx = (GameObject)Load(new User(), WorldData.Asset("MMO/Effect/Skill/fx", ".prefab", "{\"name\":\"fx\",\"children\":[" + layers + "]}")).ob;
            Assert.Equal(new[] { true, true, false }, new[] { fx.transform.GetChild(0).gameObject.activeSelf, fx.transform.GetChild(1).gameObject.activeSelf, fx.transform.GetChild(2).gameObject.activeSelf });
            // With a fourth child, the third layer stays active, so the hiding depends on the
            // children the prefab has.
            GameObject odd = (GameObject)Load(new User(), WorldData.Asset("MMO/Effect/Skill/odd", ".prefab", "{\"name\":\"odd\",\"children\":[" + layers + ",{\"name\":\"x\"}]}")).ob;
            Assert.True(odd.transform.GetChild(2).gameObject.activeSelf);
        }

        [Fact]
        public void MaterialsComeSharedAsCopiesPerShaderAndAsFlash()
        {
            Start();
            // Writes a shader named X7/Ghost and loads it below, so that GetShaderMaterial can
            // find it by name.
            WorldData.Bundle("Zero/Shader/ghost", ("ghost.shader", "X7/Ghost"));
            AssetBundle.LoadFromFile(Application.streamingAssetsPath + "/Zero/Shader/ghost.assetbundle").LoadAsset<Shader>("ghost");
            // The material's shader is the bundled role asset named DuckDefine.FlashShaderName,
            // with _SpecIntensity set to 0.5.
            int mat = WorldData.Asset("MMO/Role/m", ".mat", "{\"shader\":\"@asset:role\",\"properties\":{\"_SpecIntensity\":0.5}}", ("role.shader", DuckDefine.FlashShaderName));
            DuckResult dr = Load(new User(), mat, DuckDefine.ResType_NoCache);
            DuckMat dm = dr.duckMat;
            Material shared = dm.GetBaseMaterial();
            // For a material resource, the slot's object is the shared base material itself.
            Assert.Same(dr.ob, shared);
            Material own = dm.GetBaseMaterial(false);
            Assert.NotSame(shared, own);
            // RestoreMaterial hands a copy back, and the next GetBaseMaterial(false) returns that
            // same copy instead of making a new one.
            dm.RestoreMaterial(own);
            Assert.Same(own, dm.GetBaseMaterial(false));
            Material flash = dm.GetFlash();
            Assert.Equal(2f, flash.GetFloat(DuckDefine.FlashName));
            Assert.Equal(0.5f, shared.GetFloat(DuckDefine.FlashName));
            // With false, GetShaderMaterial makes a fresh copy; the default call returns one
            // cached copy per shader.
            Assert.NotSame(dm.GetShaderMaterial("X7/Ghost", false), dm.GetShaderMaterial("X7/Ghost"));
            Material ghost = dm.GetShaderMaterial("X7/Ghost");
            Assert.Equal("X7/Ghost", ghost.shader.name);
            Assert.Same(ghost, dm.GetShaderMaterial("X7/Ghost"));
            // An unknown shader name falls back to the shared base material.
            Assert.Same(shared, dm.GetShaderMaterial("X7/None"));
            dr.Dispose();
            // Disposing the slot destroys the shader copy and the flash copy it handed out.
            Assert.True(ghost == null && flash == null);
        }

        [Fact]
        public void EmptyObjectsComeBackToThePoolOnlyWhenEmpty()
        {
            Start();
            DuckLoadMgr mgr = DuckLoadMgr.Instance;
            GameObject go = mgr.GetEmptyGo(), full = mgr.GetEmptyGo();
            new GameObject("child").transform.SetParent(full.transform);
            // An object that still has children is destroyed instead of pooled.
            mgr.RecycleEmptyGo(full);
            Assert.True(full == null);
            mgr.RecycleEmptyGo(go);
            Assert.Equal(mgr.cachePool, go.transform.parent);
        }
    }
}
