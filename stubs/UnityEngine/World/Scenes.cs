// Stand-in for Unity's scene management (UnityEngine.SceneManagement: SceneManager, Scene, LoadSceneMode).
// Scenes come from .scene entries of loaded asset bundles (AssetBundle.cs) and load at the next frame; the start scene
// is "Main". New GameObjects join the active scene; DontDestroyOnLoad objects belong to none and survive every unload.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public struct Scene
    {
        internal int m_Handle;

        SceneManager.Data Data { get { return SceneManager.Get(m_Handle); } }

        public string name { get { return Data?.Name; } }
        public string path { get { return Data?.Path; } }
        public bool isLoaded { get { return Data != null && Data.Loaded; } }

        public bool IsValid() { return Data != null; }

        // Its root objects, inactive ones too, in the order they joined it.
        public GameObject[] GetRootGameObjects()
        {
            if (!isLoaded)
                throw new ArgumentException("The scene is not loaded.");
            List<GameObject> roots = new List<GameObject>();
            foreach (GameObject go in GameObject.s_Roots)
                if (!go.m_Destroyed && go.m_SceneHandle == m_Handle)
                    roots.Add(go);
            return roots.ToArray();
        }
    }

    public static class SceneManager
    {
        internal sealed class Data
        {
            public int Handle;
            public string Name;
            public string Path;
            public bool Loaded;
        }

        static readonly List<Data> s_Scenes = new List<Data>();
        static int s_NextHandle;

        static SceneManager()
        {
            Reset();
            EngineLoop.Resetting += Reset;
        }

        static void Reset()
        {
            s_Scenes.Clear();
            s_Scenes.Add(new Data { Handle = 1, Name = "Main", Path = "Assets/Main.unity", Loaded = true });
            s_NextHandle = 2;
            GameObject.s_NewObjectScene = 1;
        }

        internal static Data Get(int handle) { return s_Scenes.Find(d => d.Handle == handle); }

        static Scene Of(Data d) { return new Scene { m_Handle = d != null ? d.Handle : 0 }; }

        public static int sceneCount { get { return s_Scenes.Count; } }

        public static Scene GetSceneAt(int index)
        {
            if (index < 0 || index >= s_Scenes.Count)
                throw new ArgumentException("Invalid scene index: " + index);
            return Of(s_Scenes[index]);
        }

        public static Scene GetSceneByName(string name) { return Of(s_Scenes.Find(d => d.Name == name || d.Path == name)); }

        public static Scene GetActiveScene() { return Of(Get(GameObject.s_NewObjectScene)); }

        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded)
                return false;
            GameObject.s_NewObjectScene = scene.m_Handle;
            return true;
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            // The scene is built and the other scenes are unloaded at once, before this call
            // returns, where Unity finishes LoadScene only in the next frame.
            Data d = Begin(sceneName, out string json, out AssetBundle bundle);
            if (d != null)
                Finish(d, json, bundle, mode);
        }

        // Null (with an error) for a scene no loaded bundle holds.
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            Data d = Begin(sceneName, out string json, out AssetBundle bundle);
            if (d == null)
                return null;
            AsyncOperation op = new AsyncOperation();
            EngineLoop.RunEachFrame(() =>
            {
                Finish(d, json, bundle, mode);
                op.Complete();
                return true;
            });
            return op;
        }

        static Data Begin(string sceneName, out string json, out AssetBundle bundle)
        {
            if (!AssetBundle.FindScene(sceneName, out string name, out string path, out json, out bundle))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return null;
            }
            Data d = new Data { Handle = s_NextHandle++, Name = name, Path = path };
            s_Scenes.Add(d);
            return d;
        }

        // The scene's roots are built into it (Awake/OnEnable run); Single mode then unloads every other scene.
        static void Finish(Data d, string json, AssetBundle bundle, LoadSceneMode mode)
        {
            int active = GameObject.s_NewObjectScene;
            GameObject.s_NewObjectScene = d.Handle;
            try
            {
                PrefabFormat.LoadIntoScene(json, (n, t) => AssetBundle.Resolve(n, t, bundle));
            }
            finally
            {
                GameObject.s_NewObjectScene = active;
            }
            d.Loaded = true;
            if (mode == LoadSceneMode.Single)
            {
                foreach (Data other in s_Scenes.ToArray())
                    if (other != d)
                        Unload(other);
                GameObject.s_NewObjectScene = d.Handle;
                Time.s_LevelLoadTime = Time.time;
            }
        }

        // Null (with an error) for a scene that is not loaded or is the last one.
        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            Data d = s_Scenes.Find(x => (x.Name == sceneName || x.Path == sceneName) && x.Loaded);
            if (d == null || s_Scenes.FindAll(x => x.Loaded).Count < 2)
            {
                Debug.LogError(d == null ? "Scene to unload is invalid" : "Unloading the last loaded scene is not supported");
                return null;
            }
            AsyncOperation op = new AsyncOperation();
            EngineLoop.RunEachFrame(() =>
            {
                Unload(d);
                op.Complete();
                return true;
            });
            return op;
        }

        // Its roots are destroyed; an active scene hands that part to the first loaded scene left.
        static void Unload(Data d)
        {
            if (!s_Scenes.Remove(d))
                return;
            foreach (GameObject go in GameObject.s_Roots.ToArray())
                if (go.m_SceneHandle == d.Handle)
                    go.DestroyNow();
            if (GameObject.s_NewObjectScene == d.Handle)
                GameObject.s_NewObjectScene = s_Scenes.Find(x => x.Loaded)?.Handle ?? 1;
        }
    }
}
