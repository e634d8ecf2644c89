/*
 * Exercises the on-disk LRU image cache, the zip helpers, the Lua and PB byte tables and the
 * LuaFile binary reader and writer, each test inside a temporary folder set up by TestEnv.Fresh.
 * ListPrefab and Bundle write fake asset bundles into StreamingAssets so the managers can load
 * lists of assets. Read turns a file that is not there into null, so eviction and skipped entries
 * can be asserted. Tests that load through managers start the load, then block with TestEnv.Until
 * until their callbacks have run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using UnityEngine;
using Xunit;
using Zero.TelnoLio.Base;
using Zero.TelnoLio.Game;
using Zero.TelnoLio.Utils;

namespace Game.Tests
{
    // The disk LRU cache, zip create/extract, Lua and PB tables, LuaFile reader/writer.
    public class FileTests
    {
        private static string ListPrefab(string name, params string[] assets)
        {
            return "{\"name\":\"" + name + "\",\"components\":[{\"type\":\"Zero.Plugins.Components.AssetList\",\"fields\":{\"list\":[\"@asset:"
                + string.Join("\",\"@asset:", assets) + "\"]}}]}";
        }

        /// <summary>
        /// Writes the bundle to StreamingAssets under resPath plus ".assetbundle", so resPath is
        /// the extensionless path the loaders later ask for.
        /// </summary>
        private static void Bundle(string resPath, params (string, string)[] entries)
        {
            TestEnv.Bundle(Path.Combine(Application.streamingAssetsPath, resPath + ".assetbundle"), entries);
        }

        // A file's text, or null when the file is gone.
        private static string Read(string dir, string name)
        {
            string path = Path.Combine(dir, name);
            return File.Exists(path) ? File.ReadAllText(path) : null;
        }

        [Fact]
        public void ResFileHelperKeepsTheMostRecentlyUsedFiles()
        {
            TestEnv.Fresh();
            string dir = Application.temporaryCachePath + "/UnityImage/";
            // With a limit of 2 files, adding a third forces one out.
            ResFileHelper cache = new ResFileHelper(dir, 2);
            Assert.True(cache.AddFileContent("a.jpg", Encoding.UTF8.GetBytes("A")));
            Assert.True(cache.AddFileContent("b.jpg", Encoding.UTF8.GetBytes("B")));
            // Reading a.jpg makes it the most recently used entry, which leaves b.jpg as the
            // oldest.
            Assert.Equal("A", Encoding.UTF8.GetString(cache.GetFileContent("a.jpg")));
            // Adding a third file over the limit evicts b.jpg, and the last assertion shows its
            // file is deleted from the folder while a.jpg and c.jpg stay.
            Assert.True(cache.AddFileContent("c.jpg", Encoding.UTF8.GetBytes("C")));
            Assert.Null(cache.GetFileContent("b.jpg"));
            Assert.Equal(new[] { "A", null, "C" }, new[] { Read(dir, "a.jpg"), Read(dir, "b.jpg"), Read(dir, "c.jpg") });
        }

        [Fact]
        public void ResFileHelperTrimsTheFolderAndReadsItsOrderBackFromTheInfoFile()
        {
            TestEnv.Fresh();
            string dir = TestEnv.Dir(Application.temporaryCachePath, "UnityImage");
            string[] names = { "x.jpg", "y.jpg", "z.jpg" };
            for (int i = 0; i < names.Length; i++)
            {
                File.WriteAllText(Path.Combine(dir, names[i]), names[i]);
                // i - 3 sets the access times of x, y and z to 3, 2 and 1 hours ago, so x is the
                // oldest.
                File.SetLastAccessTime(Path.Combine(dir, names[i]), DateTime.Now.AddHours(i - 3));
            }
            // Constructing the helper over a folder that already holds three files, with a limit
            // of 2, deletes the file with the oldest access time.
            new ResFileHelper(dir, 2);
            Assert.Null(Read(dir, "x.jpg"));
            // info/info.dat holds the entry count as an Int32, followed by the names oldest first
            // as BinaryWriter strings.
            using (BinaryReader info = new BinaryReader(File.OpenRead(Path.Combine(dir, "info", "info.dat"))))
                Assert.Equal(new object[] { 2, "y.jpg", "z.jpg" }, new object[] { info.ReadInt32(), info.ReadString(), info.ReadString() });
            // y.jpg is now the newest by access time, but the next helper takes its order from
            // info.dat, so adding w.jpg evicts y.jpg, the first name listed there, and keeps
            // z.jpg.
            File.SetLastAccessTime(Path.Combine(dir, "y.jpg"), DateTime.Now);
            new ResFileHelper(dir, 2).AddFileContent("w.jpg", new byte[] { 1 });
            Assert.Null(Read(dir, "y.jpg"));
            Assert.Equal("z.jpg", Read(dir, "z.jpg"));
        }

        [Fact]
        public void ZipHelperRoundTripsAFolderWithAPassword()
        {
            string root = TestEnv.Fresh();
            string src = TestEnv.Dir(root, "src", "sub");
            File.WriteAllText(Path.Combine(root, "src", "a.txt"), "alpha");
            File.WriteAllText(Path.Combine(src, "b.txt"), "beta");
            string zip = Path.Combine(root, "pack.zip");
            // CreateZipFile returns 0 on success and stores a.txt and sub/b.txt with their paths
            // relative to src.
            Assert.Equal(0, ZipHelper.CreateZipFile(Path.Combine(root, "src"), zip, "pw"));
            List<float> progress = new List<float>();
            string dst = Path.Combine(root, "dst");
            // Each callback's idxPCT is recorded; the last one must be exactly 1 once every entry
            // is written.
            Assert.Equal(0, ZipHelper.ExtractZipFile(dst, zip, "pw", i => progress.Add(i.idxPCT)));
            Assert.Equal(new[] { "alpha", "beta" }, new[] { Read(dst, "a.txt"), Read(dst, "sub/b.txt") });
            Assert.Equal(1f, progress[progress.Count - 1]);
            // The byte-array overload given the wrong password returns -1.
            Assert.Equal(-1, ZipHelper.ExtractZipFile(Path.Combine(root, "bad"), File.ReadAllBytes(zip), "wrong"));
        }

        [Fact]
        public void ZipHelperSkipsEntriesLeavingTheFolderAndFailsOnNoArchive()
        {
            string root = TestEnv.Fresh();
            MemoryStream ms = new MemoryStream();
            // leaveOpen is true, so ms still holds the archive after the using block disposes it
            // and writes the central directory.
            using (ZipArchive zip = new ZipArchive(ms, ZipArchiveMode.Create, true))
                foreach (string name in new[] { "../evil.txt", "ok.txt" })
                    using (StreamWriter w = new StreamWriter(zip.CreateEntry(name).Open()))
                        w.Write(name);
            string dst = Path.Combine(root, "dst");
            // The run still returns 0 even though "../evil.txt" is skipped.
            Assert.Equal(0, ZipHelper.ExtractZipFile(dst, ms.ToArray()));
            Assert.Equal("ok.txt", Read(dst, "ok.txt"));
            // "../evil.txt" would resolve to root, the parent of dst, and no file appears there.
            Assert.Null(Read(root, "evil.txt"));
            // An archive path that does not exist and a null byte array both fail with -1 instead
            // of throwing.
            Assert.Equal(-1, ZipHelper.ExtractZipFile(dst, Path.Combine(root, "none.zip")));
            Assert.Equal(-1, ZipHelper.ExtractZipFile(dst, (byte[])null));
        }

        [Fact]
        public void LuaAndPbTablesServeBytesUntilReleased()
        {
            TestEnv.Fresh();
            TestEnv.Modules();
            // The PB list names login and de; the Lua list names x.LuaStart, whose text is "return
            // 1".
            Bundle(GameCommPaths.PBListFileResPath, ("pb.prefab", ListPrefab("pb", "login", "de")), ("login.bytes", "msg"), ("de.bytes", "k"));
            Bundle(GameCommPaths.LuaListFileResPath, ("lua.prefab", ListPrefab("lua", "x.LuaStart")), ("x.LuaStart.txt", "return 1"));
            bool pb = false, lua = false;
            // Both Init calls report through (result, progress) callbacks; the test waits until
            // both results are true.
            PBFileManager.Instance.Init((r, p) => pb = r);
            LuaFileManager.Instance.Init((r, p) => lua = r);
            TestEnv.Until(() => pb && lua);
            Assert.Equal("return 1", Encoding.UTF8.GetString(LuaFileManager.Instance.GetLuaBytes("x.LuaStart")));
            // A name not in the Lua list returns null.
            Assert.Null(LuaFileManager.Instance.GetLuaBytes("x.Gone"));
            Assert.Equal("msg", Encoding.UTF8.GetString(PBFileManager.Instance.GetPBBytes("login")));
            // After the RemoveUsed calls, the names fetched above no longer resolve in either
            // table.
            LuaFileManager.Instance.RemoveUsedLuaBytes();
            PBFileManager.Instance.RemoveUsedPBBytes();
            Assert.Null(LuaFileManager.Instance.GetLuaBytes("x.LuaStart"));
            Assert.Null(PBFileManager.Instance.GetPBBytes("login"));
        }

        [Fact]
        public void LuaFileWritesAndReadsPlainAndSecretFiles()
        {
            string root = TestEnv.Fresh();
            string plain = Path.Combine(root, "save", "plain.dat"), secret = Path.Combine(root, "save", "secret.dat");
            // Both writers get the same four values; the secret one takes the two numbers 77 and
            // 3, which the reader must be given again.
            foreach (LuaFile.LuaWriter w in new[] { LuaFile.WriteToFile(plain), LuaFile.WriteSecretToFile(secret, 77, 3) })
            {
                w.WriteInt(7);
                w.WriteString("hi");
                w.WriteFloat(1.5f);
                w.WriteBool(true);
                byte[] written;
                // WriteDone returns true and hands back the bytes written.
                Assert.True(w.WriteDone(out written));
            }
            // The secret file's bytes differ from the plain file's, though both hold the same
            // values.
            Assert.NotEqual(File.ReadAllBytes(plain), File.ReadAllBytes(secret));
            foreach (LuaFile.LuaReader r in new[] { LuaFile.ReadFromFile(plain), LuaFile.ReadSecretFromFile(secret, 77, 3) })
            {
                // Values must be read in the order and types they were written; after the fourth
                // read fileOver is true.
                Assert.Equal(new object[] { 7, "hi", 1.5f, true }, new object[] { r.ReadInt(), r.ReadString(), r.ReadFloat(), r.ReadBool() });
                Assert.True(r.fileOver);
            }
            Assert.True(LuaFile.Exists(secret));
            // Reading a file that does not exist returns null rather than a reader.
            Assert.Null(LuaFile.ReadFromFile(Path.Combine(root, "none.dat")));
        }

        [Fact]
        public void LuaFileLoadsPlainAndSecretFilesThroughResManager()
        {
            TestEnv.Fresh();
            TestEnv.Modules();
            // A writer with a null path only produces the encoded bytes through WriteDone, which
            // are then stored as a bundle asset.
            LuaFile.LuaWriter w = new LuaFile.LuaWriter(null, true, 77, 3);
            w.WriteString("hi");
            w.WriteInt(5);
            byte[] encoded;
            w.WriteDone(out encoded);
            Bundle("lf/secret", ("secret.bytes", Encoding.ASCII.GetString(encoded)));
            Bundle("lf/plain", ("plain.bytes", "\u0002yo"));
            LuaFile.LuaReader plain = null, secret = null, none = null;
            int calls = 0;
            LuaFile.LoadFromFile("lf/plain", r => { plain = r; calls++; });
            LuaFile.LoadSecretFromFile("lf/secret", r => { secret = r; calls++; }, 77, 3);
            // Loading a resource that does not exist still calls back, with null, which is why
            // calls reaches 3.
            LuaFile.LoadFromFile("lf/none", r => { none = r; calls++; });
            // A load disposed at once never calls back; the extra step below leaves calls at 3,
            // not 13.
            LuaFile.LoadFromFile("lf/plain", r => calls += 10).Dispose();
            TestEnv.Until(() => calls == 3);
            Assert.Equal("yo", plain.ReadString());
            Assert.Equal(new object[] { "hi", 5 }, new object[] { secret.ReadString(), secret.ReadInt() });
            Assert.Null(none);
            EngineLoop.Step();
            Assert.Equal(3, calls);
        }
    }
}
