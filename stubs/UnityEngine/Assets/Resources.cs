// Stand-in for Unity's Resources and ResourceRequest: empty unless the host names a folder (SetFolder).
// That folder's files, read as the asset kinds of AssetBundle.cs, play the part of the game's Resources folders.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        static string s_Folder;

        // Stand-in setter: the folder holding "<path>.<kind extension>" files; null for none.
        public static void SetFolder(string folder) { s_Folder = folder; }

        public static ResourceRequest LoadAsync(string path)
        {
            ResourceRequest request = new ResourceRequest(() => Load(path));
            EngineLoop.RunEachFrame(request.Finish);
            return request;
        }

        static Object Load(string path)
        {
            if (s_Folder == null || string.IsNullOrEmpty(path))
                return null;
            foreach (string ext in AssetKinds.Extensions)
            {
                string file = Path.Combine(s_Folder, path + ext);
                if (File.Exists(file))
                {
                    Object[] assets = AssetKinds.Read(file, File.ReadAllBytes(file), (n, t) => AssetBundle.Resolve(n, t, null));
                    return assets.Length > 0 ? assets[0] : null;
                }
            }
            return null;
        }

        // Asset memory is not managed here: an asset stays as it is.
        public static void UnloadAsset(Object assetToUnload)
        {
            if (assetToUnload is GameObject || assetToUnload is Component || assetToUnload is AssetBundle)
                Debug.LogError("UnloadAsset may only be used on individual assets and can not be used on GameObject's / Components / AssetBundles or GameManagers");
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            AsyncOperation op = new AsyncOperation();
            EngineLoop.RunEachFrame(() =>
            {
                op.Complete();
                return true;
            });
            return op;
        }
    }

    public class ResourceRequest : AsyncOperation
    {
        readonly Func<Object> m_Load;
        Object m_Asset;

        internal ResourceRequest(Func<Object> load) { m_Load = load; }

        // Loads at the next frame, or at once when the asset is asked for before that.
        internal bool Finish()
        {
            if (!m_IsDone)
            {
                m_Asset = m_Load();
                Complete();
            }
            return true;
        }

        public Object asset
        {
            get
            {
                Finish();
                return m_Asset;
            }
        }
    }
}
