/*
 * Exercises the game's asset loaders end to end against bundles and files written into a fresh
 * test environment, waiting on the engine loop until their callbacks fire. Each test starts with
 * TestEnv.Fresh, and those that go through ResManager also call TestEnv.Modules before loading.
 * Bundle writes a bundle under streaming assets at the path a loader will ask for. Errors collects
 * logged error messages so a test can check what a loader reported. The WWW tests serve files from
 * a loopback FileServer to cover the online kinds.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;
using Zero.TelnoLio.Base;
using Zero.TelnoLio.Game;
using Zero.TelnoLio.Utils;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    // Named-asset tables and single-object loaders over ResManager; WWW fetches of text, bytes, textures.
    public class AssetLoaderTests
    {
        /// <summary>
        /// A prefab whose AssetList names two assets; the tests only ever bundle hello, so gone
        /// resolves to nothing and sits at index 1 of the list.
        /// </summary>
        private const string ListPrefab = "{\"name\":\"list\",\"components\":[{\"type\":\"Zero.Plugins.Components.AssetList\",\"fields\":{\"list\":[\"@asset:hello\",\"@asset:gone\"]}}]}";

        /// <summary>
        /// Writes the entries as one bundle named after the resource path, so j9/list lands in
        /// j9/list.assetbundle under streamingAssetsPath, the file the loaders look up for that
        /// path.
        /// </summary>
        private static void Bundle(string resPath, params (string, string)[] entries)
        {
            TestEnv.Bundle(Path.Combine(Application.streamingAssetsPath, resPath + ".assetbundle"), entries);
        }

        /// <summary>
        /// Returns a list that fills with the text of every Error-level log message from this point
        /// on; other log types are skipped. Call it before the load whose errors the test checks.
        /// </summary>
        private static List<string> Errors()
        {
            List<string> errors = new List<string>();
            Application.logMessageReceived += (m, s, t) =>
            {
                if (t == LogType.Error)
                    errors.Add(m);
            };
            return errors;
        }

        [Fact]
        public void AssetLoadDictTablesTheAssetListAndSkipsNullEntries()
        {
            TestEnv.Fresh();
            TestEnv.Modules();
            List<string> errors = Errors();
            Bundle("j9/list", ("list.prefab", ListPrefab), ("hello.txt", "hi"));
            AssetLoadDict dict = new AssetLoadDict();
            // Nullable so that Until can tell "no callback yet" apart from a false result.
            bool? ok = null;
            object param = null;
            // The p passed here comes back unchanged as the callback's second argument; false
            // leaves the bundle unkept, unlike the next test.
            dict.Load("j9/list", (r, p) => { ok = r; param = p; }, false, "p");
            TestEnv.Until(() => ok != null);
            Assert.True(ok);
            Assert.Equal("p", param);
            Assert.Equal("hi", dict.GetAsset<TextAsset>("hello").text);
            // The right name with the wrong type answers null rather than the TextAsset.
            Assert.Null(dict.GetAsset<Texture2D>("hello"));
            // Index 1 is the @asset:gone entry, which is not in the bundle; the load still reports
            // success and only logs this error.
            Assert.Contains("j9/list AssetList idx:1 is null!", errors);
            dict.DestroyAsset("hello");
            Assert.Null(dict.GetAsset("hello"));
            ok = null;
            // No bundle exists for j9/none, so the callback reports false.
            dict.Load("j9/none", (r, p) => ok = r);
            TestEnv.Until(() => ok != null);
            Assert.False(ok);
        }

        [Fact]
        public void AssetLoadDictKeepingItsBundleUnloadsItsAssetsOnDestroy()
        {
            TestEnv.Fresh();
            TestEnv.Modules();
            Bundle("j9/kept", ("kept.prefab", ListPrefab), ("hello.txt", "hi"));
            AssetLoadDict dict = new AssetLoadDict();
            bool done = false;
            // true asks the dictionary to keep its bundle; the test then expects Destroy to unload
            // the assets that came from it.
            dict.Load("j9/kept", (r, p) => done = true, true);
            TestEnv.Until(() => done);
            Object hello = dict.GetAsset("hello");
            Assert.NotNull(hello);
            dict.Destroy();
            // Checked with == rather than Assert.Null because a destroyed engine object compares
            // equal to null while the reference itself is still set.
            Assert.True(hello == null);
            Assert.Null(dict.GetAsset("hello"));
        }

        [Fact]
        public void LoadGoItemInstantiatesAndDisposeReleases()
        {
            TestEnv.Fresh();
            TestEnv.Modules();
            Bundle("j9/j9hero", ("j9hero.prefab", "{\"name\":\"j9hero\"}"));
            GameObject go = null;
            LoadGoItem item = new LoadGoItem("j9/j9hero", o => go = (GameObject)o);
            item.StartLoad();
            TestEnv.Until(() => go != null);
            Assert.Equal("j9hero(Clone)", go.name);
            Assert.Equal("j9hero", item.GetRes().name);
            // While the item holds its instance, the pool line for j9hero shows a count of 001.
            Assert.Contains("\nj9hero\t(001/", ResManager.Instance.LogPoolState());
            item.Dispose();
            // The clone's destruction takes effect on the next engine step, so the checks come
            // after one.
            EngineLoop.Step();
            Assert.True(go == null);
            // Dispose hands the reference back: the pool still lists j9hero but its count reads
            // 000.
            Assert.Contains("\nj9hero\t(000/", ResManager.Instance.LogPoolState());
        }

        [Fact]
        public void UiTextureAndCameraItemsHandOverTheirKinds()
        {
            TestEnv.Fresh();
            TestEnv.Modules();
            // Identity projection and view with a 60 degree field of view. With these, the point
            // (0.5, 0, 0) on a 100 by 100 screen maps to x = (0.5 + 1) / 2 × 100 = 75 and y = (0 +
            // 1) / 2 × 100 = 50, as checked below.
            string json = "{\"fov\":60,\"projection\":{\"e00\":1,\"e11\":1,\"e22\":1,\"e33\":1},\"worldToCamera\":{\"e00\":1,\"e11\":1,\"e22\":1,\"e33\":1}}";
            Bundle("j9/panel", ("panel.prefab", "{\"name\":\"panel\"}"));
            Bundle("j9/icon", ("icon.png", "not an image"));
            // The bytes asset is the JSON prefixed by its own length as a single char.
            Bundle("j9/cam", ("cam.bytes", (char)json.Length + json));
            Object panel = null, icon = null;
            bool camOk = false;
            new LoadUIItem("j9/panel", o => panel = o, null, null).StartLoad();
            new LoadTextureItem("j9/icon", o => icon = o).StartLoad();
            // Success arrives with a null object, so the callback records o == null as done.
            CameraDataItem cam = new CameraDataItem("j9/cam", o => camOk = o == null, null, null);
            // Until its data has loaded, the item answers Vector2.zero for any point.
            Assert.Equal(Vector2.zero, cam.GetOnScreenPos(new Vector3(0.5f, 0f, 0f), 100, 100));
            cam.StartLoad();
            TestEnv.Until(() => panel != null && icon != null && camOk);
            Assert.Equal("panel(Clone)", panel.name);
            // A bundled file that is not a valid image still arrives as a Texture2D.
            Assert.IsType<Texture2D>(icon);
            Assert.Equal(60f, cam.Fov);
            Assert.Equal(new Vector2(75f, 50f), cam.GetOnScreenPos(new Vector3(0.5f, 0f, 0f), 100, 100));
        }

        [Fact]
        public void LoadItemsReportFailureAndCancel()
        {
            TestEnv.Fresh();
            TestEnv.Modules();
            Bundle("j9/j9late", ("j9late.prefab", "{\"name\":\"j9late\"}"));
            List<string> calls = new List<string>();
            // j9/none has no bundle, so only the failure callback fires.
            new LoadTextureItem("j9/none", o => calls.Add("ok"), () => calls.Add("fail"), () => calls.Add("cancel")).StartLoad();
            TestEnv.Until(() => calls.Count > 0);
            LoadUIItem late = new LoadUIItem("j9/j9late", o => calls.Add("ok"), () => calls.Add("fail"), () => calls.Add("cancel"));
            // Starting, disposing, then starting again must end in a single cancel and no success.
            // The twenty steps below give a late load time to show up if it did.
            late.StartLoad();
            late.Dispose();
            late.StartLoad();
            for (int i = 0; i < 20; i++)
                EngineLoop.Step();
            Assert.Equal(new[] { "fail", "cancel" }, calls);
            // The cancelled load leaves nothing for j9late in the pool.
            Assert.DoesNotContain("j9late", ResManager.Instance.LogPoolState());
        }

        [Fact]
        public void WwwItemsReadStreamingPersistentAndLoopback()
        {
            // Fresh returns the root folder, used below for the served web directory.
            string root = TestEnv.Fresh();
            File.WriteAllText(Path.Combine(Application.streamingAssetsPath, "note.txt"), "hello");
            File.WriteAllBytes(Path.Combine(Application.persistentDataPath, "data.bin"), new byte[] { 1, 2, 3 });
            // The served file is a fixed 24-byte buffer filled from the table below; the fetch
            // must still yield a texture of the size checked at the end.
            byte[] png = new byte[24];
            new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R', 0, 0, 0, 3, 0, 0, 0, 5 }.CopyTo(png, 0);
            File.WriteAllBytes(Path.Combine(TestEnv.Dir(root, "web"), "face.png"), png);
            using (TestEnv.FileServer server = new TestEnv.FileServer(Path.Combine(root, "web")))
            {
                int done = 0;
                LoadWWWDataItem text = new LoadWWWDataItem("note.txt", LoadWWWDataItem.LWD_TEXT, () => done++);
                LoadWWWDataItem bytes = new LoadWWWDataItem("data.bin", LoadWWWDataItem.LWD_BYTES, () => done++);
                // Reads data.bin from persistentDataPath, where it was written, instead of from
                // streaming assets.
                bytes.SetFindInPersistentDataPath(true);
                LoadWWWDataItem face = new LoadWWWDataItem(server.Url + "face.png", LoadWWWDataItem.LWD_ONLINE_TEXTURE, () => done++);
                // A random version is appended to the online URL; the server still counts exactly
                // one request.
                face.SetAppendRandomVer(true);
                foreach (LoadWWWDataItem item in new[] { text, bytes, face })
                    item.StartLoad();
                // Each item calls back once, so three calls mean all three loads have finished,
                // whether or not they succeeded.
                TestEnv.Until(() => done == 3);
                Assert.Equal("hello", text.GetText());
                Assert.Equal(new byte[] { 1, 2, 3 }, bytes.GetBytes());
                Assert.Equal(new[] { 3, 5 }, new[] { face.GetTexture2D().width, face.GetTexture2D().height });
                Assert.Equal(1, server.Requests);
            }
        }

        [Fact]
        public void WwwItemsAnswerNullWhenMissingAndDisposeTheirTextures()
        {
            string root = TestEnv.Fresh();
            File.WriteAllText(Path.Combine(Application.streamingAssetsPath, "pic.png"), "not an image");
            // The same non-image file is also placed where the server serves it, so the local and
            // online texture loads see identical bytes.
            File.Copy(Path.Combine(Application.streamingAssetsPath, "pic.png"), Path.Combine(TestEnv.Dir(root, "web"), "pic.png"));
            using (TestEnv.FileServer server = new TestEnv.FileServer(TestEnv.Dir(root, "web")))
            {
                int done = 0;
                LoadWWWDataItem gone = new LoadWWWDataItem("gone.txt", LoadWWWDataItem.LWD_TEXT, () => done++);
                // No gone.txt is served either, so the online text fetch fails too.
                LoadWWWDataItem offline = new LoadWWWDataItem(server.Url + "gone.txt", LoadWWWDataItem.LWD_ONLINE_TEXT, () => done++);
                LoadWWWDataItem pic = new LoadWWWDataItem("pic.png", LoadWWWDataItem.LWD_TEXTURE, () => done++);
                LoadWWWDataItem online = new LoadWWWDataItem(server.Url + "pic.png", LoadWWWDataItem.LWD_ONLINE_TEXTURE, () => done++);
                foreach (LoadWWWDataItem item in new[] { gone, offline, pic, online })
                    item.StartLoad();
                TestEnv.Until(() => done == 4);
                // Missing files answer null text rather than throwing.
                Assert.Null(gone.GetText());
                Assert.Null(offline.GetText());
                Texture2D tex = pic.GetTexture2D(), fetched = online.GetTexture2D();
                // Neither file decodes as an image, yet both loads hand back a texture 8 pixels
                // wide.
                Assert.Equal(new[] { 8, 8 }, new[] { tex.width, fetched.width });
                pic.Dispose();
                online.Dispose();
                // Dispose destroys each item's texture, which is why == against null is used here.
                Assert.True(tex == null && fetched == null);
                Assert.Null(pic.GetTexture2D());
            }
        }
    }
}
