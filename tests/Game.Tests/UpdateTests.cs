/*
 * Tests the start-up resource update against a loopback file server, and the download path for
 * bundles the server list marks for download. Server points DriverConfig's update check and URLs
 * at its "res" and "pkg" folders, and Dispose restores the old values, so each test wraps it in
 * using. Put and Line turn a written file into its version-list line, and VersionList packs such
 * lines into the list bundle the updater reads. Start resets the engine, collects log text into
 * Logs and steps frames until a condition holds; Started is that condition for a finished start.
 * The bundle test skips Server and drives ResManager against a bare FileServer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Zero.Plugins.Common;
using Zero.Plugins.Utils;
using Zero.TelnoLio.Base;
using Zero.TelnoLio.UI;

namespace Game.Tests
{
    // The start's resource update from a loopback update server; a bundle the server list routes to a download.
    public class UpdateTests
    {
        /// <summary>
        /// Start clears this list before each start, so Started and the log assertions read
        /// messages from the latest start only.
        /// </summary>
        private static readonly List<string> Logs = new List<string>();

        // A loopback update server over a folder ("res" for files, "pkg" for packages); DriverConfig checks updates
        // against it until disposed.
        internal sealed class Server : IDisposable
        {
            public readonly string Root;
            public readonly TestEnv.FileServer Files;
            /// <summary>
            /// The field initializer runs before the constructor body, so this holds the list in
            /// place before the test's; Dispose puts it back, and versionCustomContent is carried
            /// into the new list.
            /// </summary>
            private readonly DriverUrlList _urls = DriverConfig.urlList;

            public Server(string root)
            {
                Root = root;
                Files = new TestEnv.FileServer(root);
                DriverConfig.isCheckUpdate = true;
                // Files.Url followed by "res" or "pkg" makes a requested path resolve under
                // Root/res or Root/pkg on disk, where Put and the package zip are written.
                DriverConfig.urlList = new DriverUrlList { updateUrl = Files.Url + "res", updatePacakgeUrl = Files.Url + "pkg", versionCustomContent = _urls.versionCustomContent };
            }

            // Writes res/<path> and gives its version-list line.
            public string Put(string path, string text)
            {
                // The text is stored as UTF-8 bytes, so the MD5 and size in the returned line are
                // those of that encoding.
                return Put(path, System.Text.Encoding.UTF8.GetBytes(text));
            }

            public string Put(string path, byte[] content)
            {
                // The path may use forward slashes, as in "Zero/Upd/a.txt"; it is placed under the
                // server's "res" folder.
                string file = Path.Combine(Root, "res", path);
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                File.WriteAllBytes(file, content);
                // The line is computed from the file read back, so it matches exactly what the
                // server will send.
                return Line(file, path);
            }

            // The version list bundle res/ZeroThemePark/mmo/<name>.
            public void VersionList(string name, params string[] lines)
            {
                string file = Path.Combine(Root, "res", GameTPHelper.GetTPPath(name));
                // A test can write the list more than once; the old bundle is removed before the
                // new one is written.
                if (File.Exists(file))
                    File.Delete(file);
                // The lines are joined with "\n" into the single GameVersion.txt entry.
                TestEnv.Bundle(file, ("GameVersion.txt", string.Join("\n", lines)));
            }

            public void Dispose()
            {
                // Switching the update check off again keeps later tests that use no Server from
                // contacting a disposed server.
                Files.Dispose();
                DriverConfig.isCheckUpdate = false;
                DriverConfig.urlList = _urls;
            }
        }

        // "path,md5,size,1": the version-list line of a file's bytes.
        internal static string Line(string file, string path)
        {
            byte[] bytes = File.ReadAllBytes(file);
            // For example, "Zero/Upd/a.txt" holding "loose a" (7 bytes) gives
            // "Zero/Upd/a.txt,<md5>,7,1".
            return string.Format("{0},{1},{2},1", path, MD5Hash.Get(bytes), bytes.Length);
        }

        // The Player's start on the built-in data with the given persistent folder, stepped until done() holds.
        private static void Start(string persistent, Func<bool> done, Action eachFrame = null)
        {
            TestEnv.Fresh();
            // The built-in data is the StreamingAssets folder copied beside the test binaries.
            Application.SetStreamingAssetsPath(Path.Combine(AppContext.BaseDirectory, "StreamingAssets"));
            Application.SetPersistentDataPath(persistent);
            // Clears the sprite manager left over from an earlier start before the scene is built
            // again.
            USpriteMgr.Instance.Destroy();
            Logs.Clear();
            Application.logMessageReceived += (message, stack, type) => Logs.Add(message);
            Player.Program.BuildScene();
            // eachFrame runs before done, so a per-frame capture also sees the frame on which the
            // wait ends.
            TestEnv.Until(() =>
            {
                eachFrame?.Invoke();
                return done();
            }, 3000);
        }

        private static bool Started()
        {
            // An exact match on the whole message, not a prefix.
            return Logs.Contains("[Lua] game started");
        }

        [Fact]
        public void TheStartUpdatesFontViewPackageAndFilesThenASecondStartFindsNothing()
        {
            string root = TestEnv.Fresh(), persistent = Application.persistentDataPath;
            string builtIn = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
            using (Server server = new Server(TestEnv.Dir(root, "web")))
            {
                // The font is served with the same bytes as the built-in one; the assertion
                // further down checks the copy in the persistent folder against them.
                string font = server.Put(GameCommPaths.FontFilePath, File.ReadAllBytes(Path.Combine(builtIn, GameCommPaths.FontFilePath)));
                string view = server.Put(GameCommPaths.FirstLoadViewFilePath, File.ReadAllBytes(Path.Combine(builtIn, GameCommPaths.FirstLoadViewFilePath)));
                // An update package for major version 1: a file and the package's own version list, zipped by ZipHelper.
                string pkgDir = TestEnv.Dir(root, "pkgsrc", "Zero", "Upd");
                File.WriteAllText(Path.Combine(pkgDir, "p.txt"), "from the package");
                byte[] noise = new byte[3000]; // takes the package past 3 KB for its "x / y KB" tip
                // A fixed seed makes the package the same size on every run, which the "3 / 3KB"
                // tip check depends on.
                new System.Random(1).NextBytes(noise);
                File.WriteAllBytes(Path.Combine(pkgDir, "noise.bin"), noise);
                string inPkg = Line(Path.Combine(pkgDir, "p.txt"), "Zero/Upd/p.txt");
                // The package's own list sits beside the Zero folder in pkgsrc, so the zip holds
                // both at its top level.
                File.WriteAllText(Path.Combine(root, "pkgsrc", "updatePackage_1_0_a.txt"), inPkg);
                string zip = Path.Combine(TestEnv.Dir(server.Root, "pkg"), "updatePackage_1_0_a.zip");
                // A return of 0 is taken as success here.
                Assert.Equal(0, ZipHelper.CreateZipFile(Path.Combine(root, "pkgsrc"), zip));
                // The "#" prefix puts the package line in the list as a marked entry rather than a
                // plain file.
                string pkg = "#" + Line(zip, "updatePackage_1_0_a.zip");
                string a = server.Put("Zero/Upd/a.txt", "loose a"), b = server.Put("Zero/Upd/b.txt", "loose b");
                // The list holds the font, view, package, the file inside the package, the two
                // loose files and a version line for major version 2.
                server.VersionList(GameCommPaths.GameVersionFilePath, font, view, pkg, inPkg, a, b, "#version,2,0,0");

                List<string> texts = new List<string>();
                Start(persistent, Started, () =>
                {
                    // The view transform is null until the loading view exists; frames before that
                    // add no text.
                    Transform v = GameLoadingView.Instance.viewTransform;
                    if (v != null)
                        texts.Add(v.Find("SldLoading/Text").GetComponent<Text>().text);
                });
                Assert.Equal(File.ReadAllBytes(Path.Combine(builtIn, GameCommPaths.FontFilePath)), File.ReadAllBytes(Path.Combine(persistent, GameCommPaths.FontFilePath)));
                Assert.True(File.Exists(Path.Combine(persistent, GameCommPaths.FirstLoadViewFilePath)));
                Assert.Equal("from the package", File.ReadAllText(Path.Combine(persistent, "Zero/Upd/p.txt")));
                // The package's own list is used during unpacking and is not left in the
                // persistent folder.
                Assert.False(File.Exists(Path.Combine(persistent, "updatePackage_1_0_a.txt")));
                Assert.Equal("loose b", File.ReadAllText(Path.Combine(persistent, "Zero/Upd/b.txt")));
                string local = File.ReadAllText(Path.Combine(persistent, "ZeroThemePark/mmo/GameVersion_local.txt"));
                Assert.Contains("#version,2,0,0", local);
                Assert.DoesNotContain("#updatePackage", local); // the package names the old major version: dropped with it
                Assert.Contains(texts, t => t.StartsWith("Updating resources ") && t != "Updating resources 100%");
                Assert.Contains("Update done 100%", texts);
                Assert.Equal("3 / 3KB 80%", texts.FindLast(t => t.Contains("KB"))); // the done package counted, not back to 0

                // The second start asks only for the i18n text (absent from this server) and the version list.
                int requests = server.Files.Requests;
                Start(persistent, Started);
                // Everything is already local at the listed versions, so only the two requests
                // named above are made.
                Assert.Equal(requests + 2, server.Files.Requests);

                // A package whose file cannot be written (a folder in its place) fails and marks nothing.
                File.Delete(Path.Combine(persistent, "Zero/Upd/p.txt"));
                // A folder where p.txt was makes the package's file write fail.
                Directory.CreateDirectory(Path.Combine(persistent, "Zero/Upd/p.txt"));
                bool done = false;
                // Either callback ends the wait; the check that follows shows the failure left no
                // package mark in the local list.
                CoroutineHelper.Instance.StartCoroutine(GameUpdater.DownloadPkgAndUpdate("updatePackage_1_0_a.zip", f => done = true, () => done = true, null));
                TestEnv.Until(() => done);
                Assert.DoesNotContain("#updatePackage", File.ReadAllText(Path.Combine(persistent, "ZeroThemePark/mmo/GameVersion_local.txt")));
            }
        }

        [Fact]
        public void AFailedFileAsksRetryOrExitThroughTheNativeDialog()
        {
            string root = TestEnv.Fresh();
            using (Server server = new Server(TestEnv.Dir(root, "web")))
            {
                // Missing on the server, Retry answered: asked again until it appears there.
                string late = server.Put("Zero/Upd/late.txt", "late");
                // The line keeps the MD5 and size of "late", but the file is gone, so every
                // download of it fails until it is put back.
                File.Delete(Path.Combine(server.Root, "res", "Zero/Upd/late.txt"));
                server.VersionList(GameCommPaths.GameVersionFilePath, late, "#version,1,0,0");
                string persistent = TestEnv.Dir(root, "first");
                // At least two failure logs show that Retry was answered and the download was
                // tried again.
                Start(persistent, () => Logs.FindAll(l => l.StartsWith("GameUpdater [1]: Download Failed")).Count >= 2);
                Assert.False(Started());
                // Putting the file back lets the next retry succeed, so the start goes on to
                // finish.
                server.Put("Zero/Upd/late.txt", "late");
                TestEnv.Until(Started);
                Assert.Equal("late", File.ReadAllText(Path.Combine(persistent, "Zero/Upd/late.txt")));

                // Not the listed content (MD5 mismatch), Exit answered: the game quits and nothing is written.
                string bad = server.Put("Zero/Upd/bad.txt", "listed");
                // The list line was computed from "listed", but the server now sends "served", so
                // the MD5 check fails.
                server.Put("Zero/Upd/bad.txt", "served");
                server.VersionList(GameCommPaths.GameVersionFilePath, bad, "#version,1,0,0");
                NativeSdk.PhoneSdk.confirmButton = 1;
                try
                {
                    persistent = TestEnv.Dir(root, "second");
                    Start(persistent, () => EngineLoop.QuitRequested);
                }
                finally
                {
                    // Resetting in finally keeps later tests on the default answer even if Start
                    // throws.
                    NativeSdk.PhoneSdk.confirmButton = 0;
                }
                Assert.Contains(Logs, l => l.StartsWith("GameUpdater [1]: Download File MD5 Not Pass"));
                Assert.False(Started());
                Assert.False(File.Exists(Path.Combine(persistent, "Zero/Upd/bad.txt")));
            }
        }

        /// <summary>
        /// Turns the callback-based SimLoadRes into a blocking call that steps frames until the
        /// callback runs, returning whatever object it handed over, null included.
        /// </summary>
        private static UnityEngine.Object SimLoad(string resPath)
        {
            bool done = false;
            UnityEngine.Object got = null;
            ResManager.Instance.SimLoadRes(resPath, o => { got = o; done = true; });
            TestEnv.Until(() => done);
            return got;
        }

        [Fact]
        public void ABundleTheServerListTypesForDownloadIsFetchedCheckedSavedAndLoaded()
        {
            string root = TestEnv.Fresh();
            // Unlike the tests above there is no Player start here; the modules are set up
            // directly.
            TestEnv.Modules();
            using (TestEnv.FileServer web = new TestEnv.FileServer(TestEnv.Dir(root, "web")))
            {
                string good = Line(TestEnv.Bundle(Path.Combine(root, "web", "r7/good.assetbundle"), ("good.txt", "fetched")), "r7/good.assetbundle");
                string bad = Line(TestEnv.Bundle(Path.Combine(root, "web", "r7/bad.assetbundle"), ("bad.txt", "listed")), "r7/bad.assetbundle");
                // The bad bundle's line keeps the MD5 of the "listed" bundle, which is then
                // replaced on the server by one holding "served".
                File.Delete(Path.Combine(root, "web", "r7/bad.assetbundle"));
                TestEnv.Bundle(Path.Combine(root, "web", "r7/bad.assetbundle"), ("bad.txt", "served"));
                // Type 2: downloaded from the URL prefix and saved; the last is not on the server.
                GameVersionMgr.Instance.InitLoadVersion(string.Join("\n", good + ",2", bad + ",2", "r7/gone.assetbundle,0f,10,1,2"));
                // The load list is marked done so that loads use the list just given.
                GameVersionMgr.Instance.MarkLoadDone();
                // Type-2 entries are fetched from this prefix followed by their path.
                ResManagerConfig.SetUrlPrefix(web.Url);

                Assert.Equal("fetched", ((TextAsset)SimLoad("r7/good")).text);
                Assert.Equal(File.ReadAllBytes(Path.Combine(root, "web", "r7/good.assetbundle")), File.ReadAllBytes(PathHelper.GetPDResPath("r7/good.assetbundle")));
                string version;
                Assert.True(GameVersionMgr.Instance.GetLocalResV("r7/good.assetbundle", out version));
                // The count is taken after the first good load, so the next load of the same
                // bundle must add no request.
                int requests = web.Requests;
                Assert.Equal("fetched", ((TextAsset)SimLoad("r7/good")).text); // now local at the listed version: the saved copy
                Assert.Equal(requests, web.Requests);

                // MD5 mismatch: loaded as served, neither saved nor marked.
                Assert.Equal("served", ((TextAsset)SimLoad("r7/bad")).text);
                Assert.False(File.Exists(PathHelper.GetPDResPath("r7/bad.assetbundle")));
                Assert.False(GameVersionMgr.Instance.GetLocalResV("r7/bad.assetbundle", out version));
                // Missing: three tries, then no asset.
                Assert.Null(SimLoad("r7/gone"));
                // One request for the bad bundle and three tries for the missing one.
                Assert.Equal(requests + 1 + 3, web.Requests);
            }
        }
    }
}
