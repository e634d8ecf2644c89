// Stand-in for Unity's UnityEngine.AssetBundle and AssetBundleRequest: a bundle is a zip archive, one asset per entry.
// An entry's asset is named by its file name without extension (LoadAsset also takes the entry's path); its
// extension names the kind (read by AssetKinds.cs):
//   .txt .bytes .json .lua .xml .csv  TextAsset (the bytes as they are)
//   .png .jpg .jpeg                   Texture2D (size from the image header; not an image: a blank 2x2 placeholder)
//   .prefab                           GameObject, a PrefabFormat description (see Core/PrefabFormat.cs)
//   .scene                            a scene (PrefabFormat roots), for SceneManager; GetAllScenePaths gives
//                                     "Assets/<entry path without extension>.unity"
//   .font .ttf .otf                   Font (content unused)
//   .shader                           Shader; text: first line the shader name (Shader.name, Shader.Find), then
//                                     one declared property name per line (HasProperty)
//   .mat                              Material; JSON {"shader":"X7/Role" or "@asset:<shader entry>",
//                                     "properties":{"_Cutoff":0.5, "_Color":{"r":1,"g":0,"b":0,"a":1},
//                                     "_Offset":{"x":0,"y":0,"z":0,"w":0}, "_MainTex":"@asset:<texture>"}}
//   .atlas                            Sprites; JSON {"texture":"<texture entry>", "sprites":[{"name":"icon_01",
//                                     "x":0,"y":0,"width":32,"height":32}, ...]}, each sprite an asset of its name
//                                     (a .png/.jpg asked for as a Sprite also gives a sprite of the whole image)
//   .audio                            AudioClip; JSON {"length":2.5} (seconds)
//   .anim                             AnimationClip; JSON {"length":1.0}
//   .controller                       RuntimeAnimatorController; JSON {"layer":"Base Layer", "default":"stand",
//                                     "states":[{"name":"stand","clip":"stand","length":1,"loop":true},
//                                     {"name":"run","length":0.8,"loop":true,"when":{"Trigger":2}},
//                                     {"name":"hit","length":0.5,"next":"stand","when":{"Hit":true}}]}; "when":
//                                     parameter values that switch to the state from any other (a number: int or
//                                     float parameter equal; true: a bool set or a trigger, which is consumed);
//                                     "next": the state a non-looping state goes to when it ends
//   .navmesh                          NavMeshData; JSON {"center":{"x":0,"y":0,"z":0}, "size":{...},
//                                     "position":{...}, "rotation":{"x":0,"y":0,"z":0,"w":1},
//                                     "areas":[{"center":{...}, "size":{...}, "area":3}]}; without "areas" the
//                                     whole box is area 0 (Walkable)
//   .mesh                             Mesh; JSON {"center":{...}, "size":{...}} (its bounds)
//   .shadervariants                   ShaderVariantCollection (content unused)
//   .asset                            ScriptableObject; JSON {"type":"<full type name>", "fields":{...}} with field
//                                     values as in PrefabFormat
// "@asset:<name>" references look in the same bundle first, then in the other loaded bundles.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public sealed class AssetBundle : Object
    {
        internal sealed class Entry
        {
            public string Path;
            public string Name;
            public byte[] Data;
            public Object[] Assets;
            public Sprite WholeSprite;
            public bool Loading;
            public bool IsScene { get { return Path.EndsWith(".scene", StringComparison.OrdinalIgnoreCase); } }
        }

        internal static readonly List<AssetBundle> s_Loaded = new List<AssetBundle>();
        internal readonly List<Entry> m_Entries = new List<Entry>();

        static AssetBundle()
        {
            EngineLoop.Resetting += () =>
            {
                foreach (AssetBundle ab in s_Loaded.ToArray())
                    ab.Unload(true);
            };
        }

        AssetBundle() { }

        public static AssetBundle LoadFromFile(string path)
        {
            byte[] data;
            try
            {
                data = File.ReadAllBytes(path);
            }
            catch (Exception)
            {
                Debug.LogError("Unable to open archive file: " + path);
                return null;
            }
            return Open(data, System.IO.Path.GetFileName(path), path);
        }

        public static AssetBundle LoadFromMemory(byte[] binary) { return Open(binary, "", "memory"); }

        internal static AssetBundle Open(byte[] data, string name, string source)
        {
            AssetBundle ab = new AssetBundle { m_Name = name };
            try
            {
                using (ZipArchive zip = new ZipArchive(new MemoryStream(data ?? new byte[0]), ZipArchiveMode.Read))
                    foreach (ZipArchiveEntry e in zip.Entries)
                    {
                        if (e.FullName.EndsWith("/"))
                            continue;
                        MemoryStream ms = new MemoryStream();
                        using (Stream s = e.Open())
                            s.CopyTo(ms);
                        ab.m_Entries.Add(new Entry { Path = e.FullName, Name = System.IO.Path.GetFileNameWithoutExtension(e.Name), Data = ms.ToArray() });
                    }
            }
            catch (InvalidDataException)
            {
                Debug.LogError("Failed to decompress data for the AssetBundle '" + source + "'.");
                return null;
            }
            s_Loaded.Add(ab);
            return ab;
        }

        public Object LoadAsset(string name) { return LoadAsset(name, typeof(Object)); }

        public T LoadAsset<T>(string name) where T : Object { return (T)LoadAsset(name, typeof(T)); }

        public Object LoadAsset(string name, Type type)
        {
            foreach (Entry e in m_Entries)
            {
                if (e.IsScene)
                    continue;
                bool named = string.Equals(e.Name, name, StringComparison.OrdinalIgnoreCase) || string.Equals(e.Path, name, StringComparison.OrdinalIgnoreCase);
                if (!named && !e.Path.EndsWith(".atlas", StringComparison.OrdinalIgnoreCase))
                    continue;
                foreach (Object o in Load(e))
                {
                    if (!named && !string.Equals(o.m_Name, name, StringComparison.OrdinalIgnoreCase))
                        continue;
                    if (type.IsInstanceOfType(o))
                        return o;
                    if (type == typeof(Sprite) && o is Texture2D tex)
                        return e.WholeSprite ?? (e.WholeSprite = Sprite.Make(tex, new Rect(0f, 0f, tex.width, tex.height), tex.m_Name));
                }
            }
            return null;
        }

        public AssetBundleRequest LoadAssetAsync(string name, Type type)
        {
            AssetBundleRequest request = new AssetBundleRequest(() => LoadAsset(name, type));
            EngineLoop.RunEachFrame(() => request.Finish());
            return request;
        }

        // Every asset but the scenes, in entry order.
        public Object[] LoadAllAssets()
        {
            List<Object> all = new List<Object>();
            foreach (Entry e in m_Entries)
                if (!e.IsScene)
                    all.AddRange(Load(e));
            return all.ToArray();
        }

        public string[] GetAllScenePaths()
        {
            List<string> paths = new List<string>();
            foreach (Entry e in m_Entries)
                if (e.IsScene)
                    paths.Add("Assets/" + e.Path.Substring(0, e.Path.Length - ".scene".Length) + ".unity");
            return paths.ToArray();
        }

        Object[] Load(Entry e)
        {
            if (e.Assets != null)
                return e.Assets;
            if (e.Loading)
                return new Object[0];
            e.Loading = true;
            try
            {
                e.Assets = AssetKinds.Read(e.Path, e.Data, (n, t) => Resolve(n, t, this));
            }
            finally
            {
                e.Loading = false;
            }
            return e.Assets;
        }

        // "@asset:" references: this bundle first, then the other loaded bundles.
        internal static Object Resolve(string name, Type type, AssetBundle first)
        {
            Object found = first != null && !first.m_Destroyed ? first.LoadAsset(name, type) : null;
            foreach (AssetBundle ab in s_Loaded.ToArray())
                if (found == null && ab != first)
                    found = ab.LoadAsset(name, type);
            if (found == null)
                Debug.LogWarning("No asset '" + name + "' (" + type.Name + ") in the loaded asset bundles.");
            return found;
        }

        // The scene entry of that name or path (with or without ".unity") in the loaded bundles.
        internal static bool FindScene(string scene, out string name, out string path, out string json, out AssetBundle bundle)
        {
            foreach (AssetBundle ab in s_Loaded)
                foreach (string p in ab.GetAllScenePaths())
                {
                    string n = System.IO.Path.GetFileNameWithoutExtension(p);
                    if (scene == n || scene == p || scene + ".unity" == p || "Assets/" + scene + ".unity" == p)
                    {
                        Entry e = ab.m_Entries.Find(x => x.IsScene && "Assets/" + x.Path.Substring(0, x.Path.Length - 6) + ".unity" == p);
                        name = n;
                        path = p;
                        json = AssetKinds.Text(e.Data);
                        bundle = ab;
                        return true;
                    }
                }
            name = path = json = null;
            bundle = null;
            return false;
        }

        // Unload(false) keeps the loaded assets alive; Unload(true) destroys them. The bundle itself is destroyed.
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects)
                foreach (Entry e in m_Entries)
                {
                    foreach (Object o in e.Assets ?? new Object[0])
                        DestroyImmediate(o, true);
                    DestroyImmediate(e.WholeSprite, true);
                }
            DestroyNow();
        }

        internal override void DestroyNow()
        {
            s_Loaded.Remove(this);
            base.DestroyNow();
        }
    }

    public class AssetBundleRequest : ResourceRequest
    {
        internal AssetBundleRequest(Func<Object> load) : base(load) { }
    }
}
