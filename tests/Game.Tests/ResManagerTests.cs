/*
 * Drives the shared ResManager using bundle files that each test writes under the streaming assets
 * folder. It checks reference counts and release at zero, queue order by priority, duplicate and
 * cancelled requests, the item built for each content type, idle ageing in the cache pool,
 * dependency loads, and the SimLoad pass-through calls. Each test starts with TestEnv.Fresh and
 * TestEnv.Modules and writes its bundles before any load. Started() records the order in which
 * bundle loads begin. Load() waits for one managed load and returns its item, or null when the
 * load fails.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using UnityEngine;
using Xunit;
using Zero.Plugins.Components;
using Zero.TelnoLio.Base;
using Zero.TelnoLio.Game;

namespace Game.Tests
{
    // Managed loads through ResManager's queues, cache pool and dependency list; pass-through loads.
    // ResManager is one instance for the whole run: each test uses its own resource paths.
    public class ResManagerTests
    {
        private static ResManager Rm { get { return ResManager.Instance; } }

        private static void Bundle(string resPath, params (string, string)[] entries)
        {
            // A resource path maps to <streaming assets>/<path>.assetbundle.
            TestEnv.Bundle(Path.Combine(Application.streamingAssetsPath, resPath + ".assetbundle"), entries);
        }

        // Paths whose bundle load started, in order (the loader warns of files outside the version list).
        private static List<string> Started()
        {
            List<string> started = new List<string>();
            Application.logMessageReceived += (m, s, t) =>
            {
                // The first space-separated word of the loader's warning is the path being loaded.
                if (m.EndsWith("use www direct load"))
                    started.Add(m.Split(' ')[0]);
            };
            return started;
        }

        private static ResItem Load(LoadParam lp)
        {
            LoadResult got = null;
            // onLoaded is set here, so callers build LoadParam without a callback; the item is
            // null when the load fails.
            lp.onLoaded = r => got = r;
            Rm.LoadRes(lp);
            TestEnv.Until(() => got != null);
            return got.item;
        }

        [Fact]
        public void LoadResCountsReferencesAndReleasesAtZero()
        {
            TestEnv.Fresh();
            TestEnv.Modules();
            Bundle("r5/r5hero", ("r5hero.txt", "hp"));
            LoadResult a = null, b = null;
            // The param "p1" is handed back unchanged in the result.
            Rm.LoadRes("r5/r5hero", r => a = r, "p1");
            TestEnv.Until(() => a != null);
            Assert.Equal("hp", ((TextAsset)a.item.res).text);
            Assert.Equal("p1", a.param);
            Rm.LoadRes("r5/r5hero", r => b = r);
            Assert.Same(a.item, b.item);
            Assert.Same(a.item, Rm.GetRes("r5/r5hero"));
            // Two LoadRes calls and a GetRes give three references ("003/"). The item is only
            // freed after the third release, so its asset is still there after two.
            Assert.Contains("\nr5hero\t(003/", Rm.LogPoolState());
            Rm.DelRes("r5/r5hero");
            Rm.DelRes(a.item);
            Assert.NotNull(a.item.res);
            Rm.DelRes("r5/r5hero");
            Assert.Null(a.item.res);
            // Once freed, the item leaves both the pool listing and GetRes.
            Assert.DoesNotContain("r5hero", Rm.LogPoolState());
            Assert.Null(Rm.GetRes("r5/r5hero"));
        }

        [Fact]
        public void HigherPriorityStartsFirstAndDuplicatesShareOneLoad()
        {
            TestEnv.Fresh();
            TestEnv.Modules();
            List<string> started = Started();
            foreach (string n in new[] { "low", "mid", "top" })
                Bundle("r5p/" + n, (n + ".txt", n));
            LoadResult low = null, mid1 = null, mid2 = null, top = null;
            // All four requests are queued in the same frame. Loads begin by priority (High, then
            // Normal, then Low), not in call order, and the second "mid" joins the first load.
            Rm.LoadRes("r5p/low", r => low = r, null, LoadPriority.Low);
            Rm.LoadRes("r5p/mid", r => mid1 = r);
            Rm.LoadRes("r5p/top", r => top = r, null, LoadPriority.High);
            Rm.LoadRes("r5p/mid", r => mid2 = r);
            TestEnv.Until(() => low != null && mid1 != null && mid2 != null && top != null);
            Assert.Equal(new[] { "r5p/top", "r5p/mid", "r5p/low" }, started);
            Assert.Same(mid1.item, mid2.item);
            // Two requests on one item mean two references.
            Assert.Equal(2, mid1.item.refCount);
        }

        [Fact]
        public void CancelledRequestsAreNotAnsweredAndFailuresAnswerNull()
        {
            TestEnv.Fresh();
            TestEnv.Modules();
            List<string> started = Started();
            foreach (string n in new[] { "cancelA", "cancelB", "cancelC" })
                Bundle("r5c/" + n, (n + ".txt", n));
            int calls = 0;
            ResManager.LoadFinished count = r => calls++;
            LoadResult b2 = null, none = null;
            Rm.LoadRes("r5c/cancelC", count);
            // After one step cancelC's load has begun. It is no longer in the wait queue (0
            // removed), but CancelLoadRes still removes its callback. The load finishes and stays
            // pooled with no references ("000/").
            EngineLoop.Step();
            Assert.Equal(0, Rm.CancelLoadResOnWaitTask("r5c/cancelC", count));
            Assert.Equal(1, Rm.CancelLoadRes("r5c/cancelC", count));
            Rm.LoadRes("r5c/cancelA", count);
            // cancelA is cancelled while still waiting, so its bundle load never begins.
            Assert.Equal(1, Rm.CancelLoadResOnWaitTask("r5c/cancelA", count));
            Rm.LoadRes("r5c/cancelB", count);
            Rm.LoadRes("r5c/cancelB", r => b2 = r);
            // Only the cancelled callback is removed; b2, asked for on the same path, is still
            // answered.
            Assert.Equal(1, Rm.CancelLoadRes("r5c/cancelB", count));
            // A path with no bundle is answered with a null item but keeps its param.
            Rm.LoadRes("r5c/none", r => none = r, "p");
            TestEnv.Until(() => b2 != null && none != null && Rm.LogPoolState().Contains("cancelC\t(000/"));
            Assert.Equal(0, calls);
            Assert.DoesNotContain("r5c/cancelA", started);
            Assert.Equal("cancelB", b2.item.res.name);
            Assert.Null(none.item);
            Assert.Equal("p", none.param);
        }

        [Fact]
        public void EachContentTypeIsBuiltAndCachedOnesUpgrade()
        {
            string root = TestEnv.Fresh();
            TestEnv.Modules();
            Bundle("r5t/ab", ("ab.txt", "1"));
            Bundle("r5t/obj", ("obj.txt", "2"));
            Bundle("r5t/list", ("first.txt", "4"), ("second.txt", "5"));
            // The plain Resources load reads from a folder made for this test; the finally resets
            // the folder even if the load fails.
            File.WriteAllText(Path.Combine(TestEnv.Dir(root, "Resources", "r5t"), "res.txt"), "3");
            Resources.SetFolder(Path.Combine(root, "Resources"));
            try
            {
                ResItem res = Load(new LoadParam("r5t/res", null, null, LoadPriority.Normal, BaseResLoadType.BRLT_ResourceLoad, RIContentType.RICT_RESOBJ));
                Assert.Equal("3", ((TextAsset)res.res).text);
            }
            finally
            {
                Resources.SetFolder(null);
            }
            ResItem obj = Load(new LoadParam("r5t/obj", null, null, LoadPriority.Normal, BaseResLoadType.BRLT_ABCacheLoad, RIContentType.RICT_AB_RESOBJ));
            Assert.Equal(RIContentType.RICT_AB_RESOBJ, obj.GetContentType());
            Assert.Equal("2", ((TextAsset)obj.res).text);
            // A list load returns its first asset as res.
            ResItem list = Load(new LoadParam("r5t/list", null, null, LoadPriority.Normal, BaseResLoadType.BRLT_ABCacheLoad, RIContentType.RICT_AB_RESOBJLIST));
            Assert.Equal("4", ((TextAsset)list.res).text);
            // ABLoadParam keeps the bundle itself as res.
            ResItem ab = Load(LoadParam.ABLoadParam("r5t/ab", null));
            Assert.Equal(RIContentType.RICT_AB, ab.GetContentType());
            Assert.IsType<AssetBundle>(ab.res);
            // Asking for the same path with a default LoadParam returns the cached item, upgraded
            // to RICT_AB_ASYNC_RESOBJ. Its res becomes the asset and it now holds two references.
            Assert.Same(ab, Load(new LoadParam("r5t/ab", null)));
            Assert.Equal(RIContentType.RICT_AB_ASYNC_RESOBJ, ab.GetContentType());
            Assert.Equal("1", ((TextAsset)ab.res).text);
            Assert.Equal(2, ab.refCount);
        }

        [Fact]
        public void PoolAgesIdleItemsByResCtrlTimingsAndClearupFreesUnreferenced()
        {
            TestEnv.Fresh();
            TestEnv.Modules();
            Bundle("r5g/r5idle", ("r5idle.txt", "i"));
            Bundle("r5g/r5spare", ("r5spare.txt", "s"));
            Bundle("r5g/r5held", ("r5held.txt", "h"));
            ResItem held = Load(new LoadParam("r5g/r5held", null));
            // Short cache timings let an unreferenced item be freed within the 10 s wait. The
            // finally puts back 30, 10, 0.3, 20 and 60.
            ResCtrl.SetCacheUpdateParam(0f, 10, 0f, 20, 0.5f);
            try
            {
                ResItem idle = Load(new LoadParam("r5g/r5idle", null));
                idle.ReleaseRef();
                Stopwatch idleTime = Stopwatch.StartNew();
                TestEnv.Until(() => idle.res == null, 10000);
                // The idle item is freed only after more than 0.3 s, while the item still
                // referenced keeps its asset.
                Assert.True(idleTime.Elapsed.TotalSeconds > 0.3);
                Assert.NotNull(held.res);
            }
            finally
            {
                ResCtrl.SetCacheUpdateParam(30f, 10, 0.3f, 20, 60f);
            }
            // A preload adds a pooled item with no reference, so Clearup removes it while the held
            // item stays at "001/".
            Rm.PreLoadRes("r5g/r5spare");
            TestEnv.Until(() => Rm.LogPoolState().Contains("r5spare"));
            Rm.Clearup();
            Assert.DoesNotContain("r5spare", Rm.LogPoolState());
            Assert.Contains("\nr5held\t(001/", Rm.LogPoolState());
            Rm.DelRes(held);
        }

        [Fact]
        public void DependenciesLoadFirstAndStayHeldWithTheirUser()
        {
            TestEnv.Fresh();
            TestEnv.Modules();
            List<string> started = Started();
            Bundle("d6/d6skin", ("d6skin.txt", "red"));
            Bundle("d6/main", ("main.prefab", "{\"name\":\"main\",\"components\":[{\"type\":\"Zero.Plugins.Components.AssetList\",\"fields\":{\"list\":[\"@asset:d6skin\"]}}]}"));
            // With this map, loading d6/main first loads d6/d6skin, which its prefab's AssetList
            // refers to.
            Rm.resDepender.SetDependInfo(new Dictionary<string, List<string>>
            {
                { "d6/main", new List<string> { "d6/d6skin" } },
            });
            LoadResult main = null;
            Rm.LoadRes("d6/main", r => main = r);
            TestEnv.Until(() => main != null);
            // The dependency's bundle load begins before its user's.
            Assert.Equal(new[] { "d6/d6skin", "d6/main" }, started);
            Assert.Equal("red", ((TextAsset)((GameObject)main.item.res).GetComponent<AssetList>().list[0]).text);
            // The dependency's pool entry shows two references while main is held, and falls to
            // none when main is released.
            Assert.Contains("\nd6skin.assetbundle\t(002/", Rm.LogPoolState());
            Rm.DelRes(main.item);
            Assert.Contains("\nd6skin.assetbundle\t(000/", Rm.LogPoolState());
        }

        [Fact]
        public void FailedDependencyAnswersNullAndSkipsTheBundle()
        {
            TestEnv.Fresh();
            TestEnv.Modules();
            List<string> started = Started();
            Bundle("d6/broken", ("broken.txt", "b"));
            // Both entries depend on d6/gone, which has no bundle; d6/pair also depends on
            // d6/kept.
            Rm.resDepender.SetDependInfo(new Dictionary<string, List<string>>
            {
                { "d6/broken", new List<string> { "d6/gone" } },
                { "d6/pair", new List<string> { "d6/d6kept", "d6/gone" } },
            });
            LoadResult broken = null;
            Rm.LoadRes("d6/broken", r => broken = r, "p");
            TestEnv.Until(() => broken != null);
            Assert.Null(broken.item);
            Assert.Equal("p", broken.param);
            // Only the failing dependency was tried; the broken bundle itself never began loading,
            // and the caller gets a null item with its param.
            Assert.Equal(new[] { "d6/gone" }, started);
            // A held dependency keeps just its holder's reference after its sibling fails.
            Bundle("d6/d6kept", ("d6kept.txt", "k"));
            Bundle("d6/pair", ("pair.txt", "p"));
            ResItem kept = Load(new LoadParam("d6/d6kept", null));
            Assert.Null(Load(new LoadParam("d6/pair", null)));
            // The failed pair load gives up the reference it took on d6kept, leaving only the one
            // Load took above.
            Assert.Equal(1, kept.refCount);
            Rm.DelRes(kept);
        }

        [Fact]
        public void SimLoadsHandOverMainAssetsOrBundles()
        {
            TestEnv.Fresh();
            TestEnv.Modules();
            string[] names = { "a", "b", "c", "d", "e" };
            foreach (string n in names)
                Bundle("s8/" + n, (n + ".txt", n.ToUpper()));
            // A copy of s8/a with other content in the persistent data folder is the one
            // SimLoadRes returns ("updated").
            TestEnv.Bundle(Path.Combine(Application.persistentDataPath, "s8/a.assetbundle"), ("a.txt", "updated"));
            Object a = null, b = null, c = null, d = null, e = null, none = null;
            object param = null;
            AssetBundle dBundle = null;
            Object[] seq = null, con = null;
            Rm.SimLoadRes("s8/a", o => a = o);
            // The extra argument, 7, is passed back to the two-argument callback.
            Rm.SimLoadRes("s8/b", (o, p) => { b = o; param = p; }, 7);
            Rm.SimLoadAB("s8/c", o => c = o);
            Rm.SimLoadAB("s8/d", (o, ab) => { d = o; dBundle = ab; });
            Rm.SimLoadABNoCache("s8/e", o => e = o);
            Rm.SimLoadRes("s8/none", o => none = o);
            // The sequential and concurrent lists each answer one array in request order. Each
            // slot holds an AssetBundle, or null for the path with no bundle.
            Rm.SimLoadResSeq(new[] { "s8/a", "s8/none" }, r => seq = r);
            Rm.SimLoadResCon(new[] { "s8/none", "s8/b" }, r => con = r);
            TestEnv.Until(() => a != null && b != null && c != null && d != null && e != null && seq != null && con != null);
            // SimLoadRes hands over the main asset; SimLoadAB hands over the bundle, and its
            // two-argument form gives the asset and the bundle together.
            Assert.Equal("updated", ((TextAsset)a).text);
            Assert.Equal(new object[] { "B", 7 }, new object[] { ((TextAsset)b).text, param });
            Assert.Equal("C", ((AssetBundle)c).LoadAsset<TextAsset>("c").text);
            Assert.Equal("D", ((TextAsset)d).text);
            Assert.NotNull(dBundle);
            Assert.IsType<AssetBundle>(e);
            Assert.Null(none);
            Assert.IsType<AssetBundle>(seq[0]);
            Assert.Null(seq[1]);
            Assert.Null(con[0]);
            Assert.IsType<AssetBundle>(con[1]);
        }
    }
}
