/*
 * Drives HeadTexture components built from a JSON prefab whose icon Image and customHead RawImage
 * are fed by LoadHeadMgr. Start writes the head atlases and the picture the file server hands out,
 * named <id>~118x118.png. It can also seed the disk cache, then calls InitResFile and points
 * LoadHeadMgr.netHelper at a local FileServer. Tick calls LoadHeadMgr.Update every frame so
 * downloads move forward. The server's Requests count tells memory and disk cache hits apart from
 * network fetches.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Zero.TelnoLio.Base;
using Zero.TelnoLio.Game;
using Zero.TelnoLio.UI;

namespace Game.Tests
{
    // Head pictures from the head atlas or downloaded from the avatar server, cached in memory and on disk.
    public class HeadTextureTests
    {
        private const string Prefab = "{\"name\":\"Head\",\"components\":[{\"type\":\"HeadTexture\",\"fields\":{\"icon\":\"@path:Icon\",\"customHead\":\"@path:Custom\"}}],"
            + "\"children\":[{\"name\":\"Icon\",\"components\":[{\"type\":\"Image\"}]},{\"name\":\"Custom\",\"components\":[{\"type\":\"RawImage\"}]}]}";

        // A 16x16 PNG as far as its header goes.
        private static readonly byte[] Png = { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R', 0, 0, 0, 16, 0, 0, 0, 16 };

        // The head atlases, the native SDK, the head caches (with pictures kept from an earlier run); the avatar
        // server's address goes where InitResFile puts the URL prefix.
        private static TestEnv.FileServer Start(string id, params string[] kept)
        {
            SpriteTests.Start();
            SpriteTests.Atlas("Zero/UI/Atlas/", "Icon_Head", "Head_m_2");
            SpriteTests.Atlas("Zero/UI/Atlas/", "Icon_PreSprite", "PreSprite_default");
            // Per the start tests, atlas preparation runs once until USpriteMgr is released, so
            // releasing it lets the atlases just written be picked up.
            USpriteMgr.Instance.Destroy();
            NativeProxy.Init(new GameObject("Native"));
            string served = TestEnv.Dir(Application.temporaryCachePath, "served");
            // The served name matches what Url builds: the avatar id followed by ~118x118.png.
            File.WriteAllBytes(Path.Combine(served, id + "~118x118.png"), Png);
            foreach (string k in kept)
                File.WriteAllBytes(LoadHeadMgr.GetHeadCacheDir() + k + ".png", Png);
            LoadHeadMgr.InitResFile();
            TestEnv.FileServer server = new TestEnv.FileServer(served);
            LoadHeadMgr.netHelper = new ResNetFileHelper(server.Url);
            return server;
        }

        private static HeadTexture NewHead()
        {
            HeadTexture head = Object.Instantiate(PrefabFormat.Load(Prefab, null)).GetComponent<HeadTexture>();
            head.Init(head.icon, head.customHead);
            return head;
        }

        private static string Url(string id)
        {
            // The full avatar address: the upload prefix, the id, then the size suffix that
            // GetLocalPath strips.
            return LoadHeadMgr.UPLOAD_IMAGE_URL_HEAD + id + "~118x118.png";
        }

        private static void Tick(System.Func<bool> done)
        {
            // Without LoadHeadMgr.Update, queued downloads never progress, so it is called before
            // each check.
            TestEnv.Until(() => { LoadHeadMgr.Update(); return done(); });
        }

        [Fact]
        public void HeadComesFromTheAtlasOrTheAvatarServer()
        {
            const string id = "0123456789abcdefghijklmn";
            using (TestEnv.FileServer server = Start(id))
            {
                HeadTexture head = NewHead();
                head.SetHead("Head_m_2");
                Tick(() => head.icon.sprite != null && head.icon.sprite.name == "Head_m_2");
                head.SetHead(Url(id));
                Tick(() => head.customHead.texture != null);
                // A picture from the server shows through the RawImage and hides the sprite icon's
                // object.
                Assert.True(head.customHead.enabled && !head.icon.gameObject.activeSelf);
                Assert.Equal(16, head.customHead.texture.width);
                Assert.Equal(1, server.Requests);
                // A successful download is also written to disk under the id alone.
                Assert.True(File.Exists(LoadHeadMgr.GetHeadCacheDir() + id + ".png"));
            }
        }
        [Fact]
        public void MemoryAndDiskCachesAnswerWithoutANewRequest()
        {
            const string id = "1123456789abcdefghijklmn", kept = "2123456789abcdefghijklmn";
            using (TestEnv.FileServer server = Start(id, kept))
            {
                HeadTexture a = NewHead(), b = NewHead(), c = NewHead();
                a.SetHead(Url(id));
                Tick(() => a.customHead.texture != null);
                b.SetHead(Url(id));
                c.SetHead(Url(kept));
                // 'b' asks for a URL already in memory and gets the same texture object at once,
                // with no tick.
                Assert.Same(a.customHead.texture, b.customHead.texture);
                // 'c's id exists only in the disk cache written by Start; it loads right away and
                // adds no request.
                Assert.Equal(16, c.customHead.texture.width);
                Assert.Equal(1, server.Requests);
                Assert.True(File.Exists(LoadHeadMgr.GetHeadCacheDir() + "info/info.dat"));
                Texture first = a.customHead.texture, second = c.customHead.texture;
                foreach (HeadTexture h in new[] { a, b, c })
                    h.SetHead("Head_m_2");
                // Switching all three heads back to a sprite drops their references first, so
                // ClearCache can destroy both textures.
                LoadHeadMgr.Instance.ClearCache(); // forced: every unreferenced texture goes
                Assert.True(first == null && second == null);
            }
        }

        [Fact]
        public void FailedDownloadShowsNoTextureAndSavesNothing()
        {
            const string id = "3123456789abcdefghijklmn";
            // The server holds only a file for "other", so the request for this id fails.
            using (TestEnv.FileServer server = Start("other"))
            {
                HeadTexture head = NewHead();
                head.SetHead(Url(id));
                // The RawImage is enabled even though the failed load leaves its texture null.
                Tick(() => head.customHead.enabled);
                Assert.Null(head.customHead.texture);
                Assert.False(File.Exists(LoadHeadMgr.GetHeadCacheDir() + id + ".png"));
            }
        }

        [Fact]
        public void RequestsForOneFileAreMergedAndCancelledOnesNeverSent()
        {
            using (TestEnv.FileServer server = Start("a"))
            {
                File.WriteAllBytes(Path.Combine(Application.temporaryCachePath, "served", "c"), Png);
                // A helper made on its own, updated by hand below.
                ResNetFileHelper net = new ResNetFileHelper(server.Url, 1);
                List<int> got = new List<int>();
                ResNetFileHelper.OnResNetFileLoaded cb = bytes => got.Add(bytes.Length);
                net.GetFileContent("a~118x118.png", cb);
                net.GetFileContent("a~118x118.png", bytes => got.Add(bytes.Length));
                net.GetFileContent("b", cb);
                net.GetFileContent("c", cb);
                net.CancelGetFileContent("b", cb);
                TestEnv.Until(() => { net.Update(); return got.Count == 3; });
                // Two requests reach the server: both asks for 'a' share one download, 'b' was
                // cancelled before it was sent, and 'c' is fetched once. The callbacks add three
                // lengths.
                Assert.Equal(2, server.Requests);
                net.GetFileContent("c", bytes => net.GetFileContent("c", cb)); // asked again from its callback: a new download
                TestEnv.Until(() => { net.Update(); return got.Count == 4; });
                // The outer 'c' request and the one made from its callback are separate downloads
                // (2 + 2 = 4), and only the inner callback adds to got.
                Assert.Equal(4, server.Requests);
            }
        }

        [Fact]
        public void CacheFileNamesComeFromTheAvatarId()
        {
            string head = LoadHeadMgr.UPLOAD_IMAGE_URL_HEAD;
            // The size suffix and the prefix are removed and the slashes dropped:
            // "ab/12/////~118x118.png" becomes "ab12.png".
            Assert.Equal("ab12.png", LoadHeadMgr.GetLocalPath(head + "ab/12/////////////////////~118x118.png"));
            // A .jpg without a size suffix keeps its id and gains "_origin".
            Assert.Equal("0123456789abcdefghijklmn_origin.jpg", LoadHeadMgr.GetLocalPath(head + "0123456789abcdefghijklmn.jpg"));
            // A value that is not an avatar URL gives an empty name.
            Assert.Equal("", LoadHeadMgr.GetLocalPath("Head_m_1"));
        }
    }
}
