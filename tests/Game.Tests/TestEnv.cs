using System;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Text;
using System.Threading;
using UnityEngine;

namespace Game.Tests
{
    // Shared by the tests: a clean engine with its own folders, bundles made on the fly, a loopback file server.
    internal static class TestEnv
    {
        // Resets the engine (and the shader list a test loaded) and points StreamingAssets, persistent data and the cache at new folders under one root.
        public static string Fresh()
        {
            Zero.TelnoLio.Game.ShaderManager.Instance.Destroy();
            EngineLoop.Reset();
            string root = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
            Application.SetStreamingAssetsPath(Dir(root, "StreamingAssets"));
            Application.SetPersistentDataPath(Dir(root, "persistent"));
            Application.SetTemporaryCachePath(Dir(root, "cache"));
            return root;
        }

        public static string Dir(params string[] parts)
        {
            string path = Path.Combine(parts);
            Directory.CreateDirectory(path);
            return path;
        }

        // Writes an asset bundle (a zip, one asset per entry: "name.ext" => text) at path.
        public static string Bundle(string path, params (string entry, string text)[] entries)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (ZipArchive zip = ZipFile.Open(path, ZipArchiveMode.Create))
                foreach (var (entry, text) in entries)
                    using (StreamWriter w = new StreamWriter(zip.CreateEntry(entry).Open(), new UTF8Encoding(false)))
                        w.Write(text);
            return path;
        }

        // What the start chain leaves for resource loads: version lists read (here empty), and the module tick
        // (ResManager, TimeHelper) on a scene object, as UMain adds its BaseModule.
        public static void Modules()
        {
            Zero.TelnoLio.Base.GameVersionMgr.Release();
            Zero.TelnoLio.Base.GameVersionMgr.Instance.Init();
            new GameObject("modules").AddComponent<ModuleApp>();
        }

        // The start chain's shader step (the AllShader bundle's variants, then the shader list) on the built-in shader bundles.
        public static void BuiltInShaders()
        {
            string dir = Application.streamingAssetsPath;
            Application.SetStreamingAssetsPath(Path.Combine(AppContext.BaseDirectory, "StreamingAssets"));
            bool loaded = false;
            Zero.TelnoLio.Game.ShaderManager.Instance.Init(() => loaded = true);
            Until(() => loaded);
            Application.SetStreamingAssetsPath(dir);
        }

        internal sealed class ModuleApp : Zero.Plugins.Base.AppBase
        {
            protected override void AwakeProc()
            {
                AddModule(new MMO.BaseModule(), true, false, false);
            }
        }

        // Steps frames until done() holds; fails the test when it never does.
        public static void Until(Func<bool> done, int maxFrames = 1000)
        {
            if (!EngineLoop.RunUntil(done, maxFrames))
                throw new TimeoutException("condition not reached in " + maxFrames + " frames");
        }

        // Serves a folder's files over HTTP on 127.0.0.1; Url ends with "/". Counts the requests it answered.
        public sealed class FileServer : IDisposable
        {
            private readonly HttpListener _listener = new HttpListener();
            private readonly string _folder;
            public readonly string Url;
            public int Requests;

            public FileServer(string folder)
            {
                _folder = folder;
                for (int port = 20000 + Environment.ProcessId % 20000; ; ++port)
                {
                    try
                    {
                        _listener.Prefixes.Clear();
                        _listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
                        _listener.Start();
                        Url = "http://127.0.0.1:" + port + "/";
                        break;
                    }
                    catch (HttpListenerException) { }
                }
                new Thread(Serve) { IsBackground = true }.Start();
            }

            private void Serve()
            {
                while (_listener.IsListening)
                {
                    HttpListenerContext ctx;
                    try { ctx = _listener.GetContext(); }
                    catch (Exception) { return; }
                    Interlocked.Increment(ref Requests);
                    string file = Path.Combine(_folder, Uri.UnescapeDataString(ctx.Request.Url.AbsolutePath.TrimStart('/')));
                    if (File.Exists(file))
                    {
                        byte[] data = File.ReadAllBytes(file);
                        ctx.Response.ContentLength64 = data.Length;
                        ctx.Response.OutputStream.Write(data, 0, data.Length);
                    }
                    else
                        ctx.Response.StatusCode = 404;
                    ctx.Response.Close();
                }
            }

            public void Dispose()
            {
                _listener.Stop();
                _listener.Close();
            }
        }
    }
}
