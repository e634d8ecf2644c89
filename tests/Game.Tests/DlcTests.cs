/*
 * Runs the DLC updaters against a loopback server built by UpdateTests.Server, with version lists
 * reset by Serve before each test. Each test puts files on the server, writes the version list the
 * updater fetches, starts DownloadDLC for a level and waits for its result callback. It then
 * checks the files under persistentDataPath, the recorded level and the loading flag.
 * DLCUpdaterVIP also reports size and progress, and can be held with Stop and resumed with
 * Continue; DLCUpdater answers with its own result codes.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;
using Zero.TelnoLio.Base;

namespace Game.Tests
{
    // A DLC level's version list and files from a loopback update server, by the current and the older updater.
    public class DlcTests
    {
        // Versions as the start leaves them (major 1, no DLC yet, levels up to 2) and an update server.
        private static UpdateTests.Server Serve()
        {
            string root = TestEnv.Fresh();
            GameVersionMgr.Release();
            GameVersionMgr.Instance.InitLocalVersion("#version,1,0,0\n#config,dlcVersion:0");
            GameVersionMgr.Instance.InitLoadVersion("#version,1,0,0\n#config,gameVersionNum:3");
            GameVersionMgr.Instance.MarkLoadDone();
            // The server serves files from a web folder under this test's fresh root.
            return new UpdateTests.Server(TestEnv.Dir(root, "web"));
        }

        private static string Persistent(string path)
        {
            return Path.Combine(Application.persistentDataPath, path);
        }

        [Fact]
        public void DownloadDLCFetchesTheLevelsFilesWithProgressStopsBetweenFilesAndRecordsTheLevel()
        {
            using (UpdateTests.Server server = Serve())
            {
                // Put returns the line the version list uses for the file; a, b and c are 4, 6 and
                // 2 bytes long.
                string a = server.Put("dlc/a.txt", "aaaa"), b = server.Put("dlc/b.txt", "bbbbbb"), c = server.Put("dlc/c.txt", "cc");
                // a and b carry the 13 tag and c the 23 tag; only a and b are fetched for level 1.
                server.VersionList("GameVersion_1.assetbundle", a + ",13", b + ",13", c + ",23", "#version,1,0,0", "#config,gameVersionNum:3");
                int size = -1, result = -1;
                bool stopped = false;
                List<string> progress = new List<string>();
                // The size callback gets 10, which is a's 4 bytes plus b's 6, so progress runs
                // from 0/10B to 10/10B.
                DLCUpdaterVIP.DownloadDLC(1, n => size = n, r => result = r, (text, p) =>
                {
                    if (p > 0 && !stopped)
                        DLCUpdaterVIP.Stop(); // while the first file is in flight: it finishes, the next waits
                    stopped |= p > 0;
                    progress.Add(text);
                });
                // Once a is on disk the download is held: thirty more steps bring neither b nor a
                // result, and loading stays true.
                TestEnv.Until(() => File.Exists(Persistent("dlc/a.txt")));
                EngineLoop.RunUntil(() => false, 30);
                Assert.False(File.Exists(Persistent("dlc/b.txt")));
                Assert.True(DLCUpdaterVIP.loading);
                Assert.Equal(-1, result);

                DLCUpdaterVIP.Continue();
                TestEnv.Until(() => result != -1);
                Assert.Equal(DLCUpdaterVIP.DLC_DownloadOK, result);
                Assert.Equal(10, size);
                Assert.Equal("0/10B", progress[0]);
                Assert.Equal("10/10B", progress[progress.Count - 1]);
                Assert.Equal("bbbbbb", File.ReadAllText(Persistent("dlc/b.txt")));
                Assert.False(File.Exists(Persistent("dlc/c.txt"))); // level 2's file
                Assert.Equal(1, DLCUpdaterVIP.GetCurrentDLC());
                // The level is also written into the local version file under persistentDataPath.
                Assert.Contains("dlcVersion:1", File.ReadAllText(Persistent("ZeroThemePark/mmo/GameVersion_local.txt")));
                Assert.NotEqual("", GameVersionMgr.Instance.GetServerResVersion("dlc/c.txt")); // the level's list is the server list now
                Assert.False(DLCUpdaterVIP.loading);
            }
        }

        [Fact]
        public void DownloadDLCReportsAMissingVersionListAndAnMD5MismatchAndRecordsNoLevel()
        {
            using (UpdateTests.Server server = Serve())
            {
                // The second Put replaces the served content, but the list keeps the line made for
                // "listed", so the listed MD5 no longer matches what arrives.
                string a = server.Put("dlc/a.txt", "listed");
                server.Put("dlc/a.txt", "served");
                server.VersionList("GameVersion_1.assetbundle", a + ",13", "#version,1,0,0", "#config,gameVersionNum:3");
                int result = -1;
                DLCUpdaterVIP.DownloadDLC(2, null, r => result = r, null);
                TestEnv.Until(() => result != -1);
                Assert.Equal(8, result); // no version list for level 2
                result = -1;
                DLCUpdaterVIP.DownloadDLC(1, null, r => result = r, null);
                TestEnv.Until(() => result != -1);
                // Failure codes come back as a bit flag: 1 shifted by GameUpdater.MD5CheckFailed.
                Assert.Equal(1 << GameUpdater.MD5CheckFailed, result);
                // A file that fails its check is not left in place, and the recorded level stays
                // at 0.
                Assert.False(File.Exists(Persistent("dlc/a.txt")));
                Assert.Equal(0, DLCUpdaterVIP.GetCurrentDLC());
                Assert.False(DLCUpdaterVIP.loading);
            }
        }

        [Fact]
        public void TheOlderUpdaterDownloadsThePackWithItsOwnCodes()
        {
            using (UpdateTests.Server server = Serve())
            {
                string a = server.Put("dlc/a.txt", "aaaa"), gone = server.Put("dlc/gone.txt", "x");
                // gone is listed later but is removed from the server's res folder here, so
                // fetching it cannot succeed.
                File.Delete(Path.Combine(server.Root, "res", "dlc/gone.txt"));
                server.VersionList("GameVersion_1.assetbundle", a + ",13", "#version,1,0,0"); // tagged for level 1
                int size = -1, result = -1;
                string last = null;
                DLCUpdater.DownloadDLC(1, n => size = n, r => result = r, (text, p) => last = text);
                TestEnv.Until(() => result != -1);
                Assert.Equal(DLCUpdater.DLC_DownloadOK, result);
                // Only a's 4 bytes belong to level 1, so both the size and the last progress text
                // say 4.
                Assert.Equal(4, size);
                Assert.Equal("4/4B", last);
                Assert.Equal("aaaa", File.ReadAllText(Persistent("dlc/a.txt")));
                Assert.Equal(1, DLCUpdater.GetCurrentDLC());

                result = -1;
                DLCUpdater.DownloadDLC(2, null, r => result = r, null);
                TestEnv.Until(() => result != -1);
                Assert.Equal(DLCUpdater.DLC_NoVersion, result);
                // The list now also names the deleted file, and the download that follows ends in
                // DLC_DownloadFailed with loading cleared.
                server.VersionList("GameVersion_1.assetbundle", a, gone, "#version,1,0,0");
                result = -1;
                DLCUpdater.DownloadDLC(1, null, r => result = r, null);
                TestEnv.Until(() => result != -1);
                Assert.Equal(DLCUpdater.DLC_DownloadFailed, result);
                Assert.False(DLCUpdater.loading);
            }
        }
    }
}
