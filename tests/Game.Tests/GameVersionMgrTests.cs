/*
 * Checks that GameVersionMgr compares a local version list with the server's and keeps the local
 * list on disk. Each list line is comma-separated, with the file path first and its size in the
 * third field. Lines starting with "#" carry the version, update packages and config. Load
 * releases the singleton and feeds it local text before server text, so each test starts with a
 * new manager.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;
using Zero.TelnoLio.Base;

namespace Game.Tests
{
    // Version lists parsed, local compared with the server's, the local list kept on disk.
    public class GameVersionMgrTests
    {
        /// <summary>
        /// a.ab differs from the server in its second field, c.ab matches, and b.ab exists only on
        /// the server.
        /// </summary>
        private const string Local = "a.ab,m1,10,1\nc.ab,m4,7,1\n#version,3,0,0\n";
        private const string Server = "a.ab,m2,10,1\nb.ab,m3,5,1\nc.ab,m4,7,1\n#updatePackage_3_0_p.zip,z1,100,0\n#version,3,0,0\n";

        private static GameVersionMgr Load(string local, string server)
        {
            GameVersionMgr.Release();
            GameVersionMgr mgr = GameVersionMgr.Instance;
            mgr.InitLocalVersion(local);
            mgr.InitLoadVersion(server);
            return mgr;
        }

        [Fact]
        public void ServerListDecidesWhatToUpdate()
        {
            GameVersionMgr mgr = Load(Local, Server);
            Assert.True(mgr.IsNeedToUpdate("a.ab"));
            Assert.False(mgr.IsNeedToUpdate("c.ab"));
            List<GameResVerEntry> files;
            int bytes;
            // b.ab, absent locally, is collected too, and bytes sums the third fields: 10 + 5 =
            // 15.
            mgr.CollectNeedToUpdateGameReses(out files, out bytes, 0, true);
            Assert.Equal(new[] { "a.ab", "b.ab" }, files.ConvertAll(e => e.filePath));
            Assert.Equal(15, bytes);
            List<GameUpdatePkgVerEntry> pkgs;
            int pkgBytes, total;
            mgr.CollectUpdatePkgs(out pkgs, out pkgBytes, out total);
            // The "#updatePackage_..." line becomes a package entry named without the "#".
            Assert.Equal("updatePackage_3_0_p.zip", Assert.Single(pkgs).filePath);
        }

        [Fact]
        public void MarkUpdatedRewritesTheLocalList()
        {
            string root = Path.Combine(Path.GetTempPath(), "GameVersionMgrTests");
            // MarkUpdated and MarkPkgUpdated save the local list under this path, where the test
            // reads it back.
            Application.SetPersistentDataPath(root);
            GameVersionMgr mgr = Load(Local, Server);
            mgr.MarkUpdated("a.ab");
            mgr.MarkPkgUpdated("updatePackage_3_0_p.zip");
            string saved = File.ReadAllText(Path.Combine(root, GameTPHelper.GetTPPath(GameCommPaths.GameVersionFilePath_local)));
            mgr = Load(saved, Server);
            Assert.False(mgr.IsNeedToUpdate("a.ab"));
            Assert.True(mgr.IsNeedToUpdate("b.ab"));
            Assert.False(mgr.IsNeedToUpdate("updatePackage_3_0_p.zip"));
        }

        [Fact]
        public void ConfigValuesSetTheDlcLevelThatPicksFiles()
        {
            TestEnv.Fresh();
            string server = "d1.ab,m5,4,1,13\nd2.ab,m6,8,1,23\nopt.ab,m7,2,1,2\n#version,3,0,0\n#config,gameVersionNum:3\n";
            GameVersionMgr mgr = Load("#version,3,0,0\n#config,dlcVersion:1\n", server);
            // The local config dlcVersion:1 gives a current level of 1, and the server list makes
            // the maximum 2.
            Assert.Equal(new[] { 1, 2 }, new[] { DLCUpdaterVIP.GetCurrentDLC(), DLCUpdaterVIP.GetMaxDLC() });
            List<GameResVerEntry> files;
            int bytes;
            mgr.CollectNeedToUpdateGameReses(out files, out bytes, DLCUpdaterVIP.GetCurrentDLC());
            Assert.Equal(new[] { "d1.ab" }, files.ConvertAll(e => e.filePath));
            // MarkConfig writes the new value into the saved local list, so a manager loaded from
            // that file reads "2".
            mgr.MarkConfig("dlcVersion", "2");
            string saved = File.ReadAllText(Path.Combine(Application.persistentDataPath, GameTPHelper.GetTPPath(GameCommPaths.GameVersionFilePath_local)));
            Assert.Equal("2", Load(saved, server).GetLocalConfigValue("dlcVersion"));
        }
    }
}
