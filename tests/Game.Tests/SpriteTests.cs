/*
 * Provides helpers that reset the engine and write atlas bundles into the fresh StreamingAssets
 * folder; RichTextTests uses them too. The tests drive USpriteMgr and UIResLoadMgr. An Image shows
 * a default sprite until its atlas loads, and requests can be cancelled. A piped name loads under
 * another base path, and a missing sprite logs an error. Prepared atlas bundles are counted,
 * popped and released along with the font. Mgr keeps the order every test needs: a fresh engine,
 * then the bundles, then the manager destroyed before Instance is taken.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Zero.TelnoLio.Base;
using Zero.TelnoLio.UI;

namespace Game.Tests
{
    // Sprites from atlas bundles (an AssetList prefab naming the sprites and "<atlas>_mat").
    public class SpriteTests
    {
        // A fresh engine with an empty version list, as the start chain leaves it.
        internal static void Start()
        {
            TestEnv.Fresh();
            GameVersionMgr.Release();
            GameVersionMgr.Instance.Init();
        }

        // StreamingAssets/<dir><name>.assetbundle with 32x32 sprites of those names and the atlas material.
        internal static void Atlas(string dir, string name, params string[] sprites)
        {
            // For Atlas(dir, "Bag", "sword", "shield") the list becomes
            // "@asset:Bag_mat","@asset:sword","@asset:shield", and rects gets two 32x32 entries.
            string list = "\"@asset:" + name + "_mat\"", rects = "";
            foreach (string s in sprites)
            {
                list += ",\"@asset:" + s + "\"";
                // A comma is added only between entries, never before the first.
                rects += (rects == "" ? "" : ",") + "{\"name\":\"" + s + "\",\"width\":32,\"height\":32}";
            }
            // dir and name are joined directly, so dir must end with "/". The bundle holds the
            // AssetList prefab, the sprite rectangles and a UI/Default material.
            TestEnv.Bundle(Application.streamingAssetsPath + "/" + dir + name + ".assetbundle",
                (name + ".prefab", "{\"name\":\"" + name + "\",\"components\":[{\"type\":\"AssetList\",\"fields\":{\"list\":[" + list + "]}}]}"),
                (name + ".atlas", "{\"sprites\":[" + rects + "]}"),
                (name + "_mat.mat", "{\"shader\":\"UI/Default\"}"));
        }

        internal static Image NewImage()
        {
            // The Image sits on a plain object with no canvas.
            return new GameObject("img").AddComponent<Image>();
        }

        private static USpriteMgr Mgr()
        {
            Start();
            Atlas("Zero/UI/Atlas/", "Common", "def");
            Atlas("Zero/UI/Atlas/", "Bag", "sword", "shield");
            USpriteMgr.Instance.Destroy();
            return USpriteMgr.Instance;
        }

        [Fact]
        public void PreparedAtlasAndQueuedRequestsSetSprites()
        {
            USpriteMgr mgr = Mgr();
            bool all = false;
            // Only Common is prepared here. Bag is left for the requests below to load.
            mgr.PrepareAtlas(new[] { "Common" }, new string[0], () => all = true);
            TestEnv.Until(() => all);
            mgr.InitAtlas();
            Image a = NewImage(), b = NewImage();
            int done = 0;
            // Bag is not loaded yet, so def from Common shows at once. sword replaces it when Bag
            // loads, and the callback runs just once.
            mgr.SetImageSprite("Bag", "sword", a, "Common", "def", () => done++);
            Assert.Equal("def", a.sprite.name);
            // This second request is for the same unloaded atlas. b is checked without a further
            // wait, so it is set by the time a shows sword.
            mgr.SetImageSprite("Bag", "shield", b, "Common", "def");
            TestEnv.Until(() => a.sprite.name == "sword");
            Assert.Equal("shield", b.sprite.name);
            Assert.Equal(1, done);
            Assert.Equal("Bag_mat", a.material.name);
        }

        [Fact]
        public void CancelledRequestsKeepTheDefaultWhileTheAtlasStillRegisters()
        {
            USpriteMgr mgr = Mgr();
            Atlas("Zero/UI/Atlas/", "Shop", "coin");
            // InitAtlas is the completion callback here. The wait on def stands in for a done
            // flag.
            mgr.PrepareAtlas(new[] { "Common" }, new string[0], mgr.InitAtlas);
            TestEnv.Until(() => mgr.GetSprite("Common", "def") != null);
            Image a = NewImage(), b = NewImage(), c = NewImage();
            mgr.SetImageSprite("Bag", "sword", a, "Common", "def");
            mgr.SetImageSprite("Bag", "shield", b, "Common", "def", () => { });
            // After both cancels, a keeps def, while b, which was requested with a callback, still
            // ends up as shield.
            mgr.CancelSetImageSprite("Bag", "sword", a);
            mgr.CancelSetImageSprite("Bag", "shield", b);
            // Bag still registers even though its requests were cancelled.
            TestEnv.Until(() => mgr.GetSprite("Bag", "sword") != null);
            mgr.SetImageSprite("Shop", "coin", c, "Common", "def");
            // c's pending request is dropped. Shop still loads, but c keeps def.
            mgr.CancelAllSetImageSprite();
            TestEnv.Until(() => mgr.GetSprite("Shop", "coin") != null);
            Assert.Equal(new[] { "def", "shield", "def" }, new[] { a.sprite.name, b.sprite.name, c.sprite.name });
        }

        [Fact]
        public void PipedNameLoadsUnderTheBasePathAndAMissingSpriteIsLogged()
        {
            USpriteMgr mgr = Mgr();
            Atlas("TP/Zero/UI/Atlas/", "Map", "town");
            Image img = NewImage();
            // The part before "|" goes in front of the atlas base path, so this loads
            // TP/Zero/UI/Atlas/Map.assetbundle.
            mgr.SetImageSprite("TP/|Map", "town", img, "Common", "def");
            TestEnv.Until(() => img.sprite != null && img.sprite.name == "town");
            List<string> errors = new List<string>();
            Application.LogCallback log = (c, s, t) => { if (t == LogType.Error) errors.Add(c); };
            Application.logMessageReceived += log;
            // The handler is removed right after the call, so the test expects the error to be
            // logged during the call itself.
            mgr.SetImageSprite("TP/|Map", "none", img, "Common", "def");
            Application.logMessageReceived -= log;
            Assert.Equal("town", img.sprite.name);
            Assert.Contains(errors, e => e.Contains("TP/|Map图集里none(Sprite type)不存在"));
            mgr.SetAtlasBasePath("TP/Zero/UI/Atlas/"); // a plain name loads under the set base path too
            // The image is replaced inline. The base path is restored before the wait, yet town is
            // still expected to load from the TP path.
            mgr.SetImageSprite("Map", "town", img = NewImage(), "Common", "def");
            mgr.SetAtlasBasePath("Zero/UI/Atlas/");
            TestEnv.Until(() => img.sprite != null && img.sprite.name == "town");
        }

        [Fact]
        public void PreparedAtlasBundlesAreCountedPoppedAndReleasedWithTheFont()
        {
            Mgr();
            TestEnv.Bundle(Application.streamingAssetsPath + "/Zero/UI/Font.assetbundle", ("FZY4JW.ttf", ""));
            UIResLoadMgr res = UIResLoadMgr.Instance;
            int one = 0, all = 0;
            // There are three paths, one of them with no bundle. The per-path callback runs 3
            // times and the completion callback once.
            res.PrepareAtlasRes(new[] { "Zero/UI/Atlas/Bag", "Zero/UI/Atlas/None", "Zero/UI/Atlas/Common" }, () => all++, () => one++);
            res.PrepareFont("Zero/UI/Font");
            TestEnv.Until(() => all > 0 && res.font != null);
            Assert.Equal(new[] { 3, 1 }, new[] { one, all });
            // A path with no bundle has no entry.
            Assert.Null(res.GetAtlasRes("Zero/UI/Atlas/None"));
            // Pop returns the bundle and removes it, so a later Get finds nothing.
            AssetBundle bag = (AssetBundle)res.PopAtlasRes("Zero/UI/Atlas/Bag");
            AssetBundle common = (AssetBundle)res.GetAtlasRes("Zero/UI/Atlas/Common");
            Assert.Null(res.GetAtlasRes("Zero/UI/Atlas/Bag"));
            Font font = res.font;
            res.ReleaseAllRes();
            // The popped bundle survives ReleaseAllRes. The Common bundle and the font are
            // destroyed and compare equal to null.
            Assert.True(bag != null && common == null && font == null && res.font == null);
        }
    }
}
