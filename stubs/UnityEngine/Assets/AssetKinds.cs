// Stand-in only (no Unity counterpart): reads one asset file (bundle entry or Resources file) as its kind.
// The kinds, by file extension, and their formats are listed at the top of AssetBundle.cs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;
using UnityEngine.AI;

namespace UnityEngine
{
    internal static class AssetKinds
    {
        public static readonly string[] Extensions =
        {
            ".txt", ".bytes", ".json", ".lua", ".xml", ".csv", ".png", ".jpg", ".jpeg", ".prefab", ".font", ".ttf", ".otf",
            ".shader", ".mat", ".atlas", ".audio", ".anim", ".controller", ".navmesh", ".mesh", ".shadervariants", ".asset"
        };

        public static string Text(byte[] data)
        {
            using (StreamReader r = new StreamReader(new MemoryStream(data), Encoding.UTF8, true))
                return r.ReadToEnd();
        }

        // The assets the file holds, each named after the file unless its kind names it (shaders, sprites).
        public static Object[] Read(string path, byte[] data, Func<string, Type, Object> resolve)
        {
            string ext = Path.GetExtension(path).ToLowerInvariant();
            string name = Path.GetFileNameWithoutExtension(path);
            try
            {
                Object asset = ReadOne(ext, data, resolve, out List<Object> more);
                if (more != null)
                    return more.ToArray();
                if (asset == null)
                    return new Object[0];
                if (!(asset is Shader))
                    asset.name = name;
                return new[] { asset };
            }
            catch (Exception e) when (e is JsonException || e is FormatException || e is InvalidOperationException || e is KeyNotFoundException)
            {
                Debug.LogError("Asset '" + path + "' could not be read: " + e.Message);
                return new Object[0];
            }
        }

        static Object ReadOne(string ext, byte[] data, Func<string, Type, Object> resolve, out List<Object> more)
        {
            more = null;
            switch (ext)
            {
                case ".txt": case ".bytes": case ".json": case ".lua": case ".xml": case ".csv":
                    return new TextAsset(data);
                case ".png": case ".jpg": case ".jpeg":
                    Texture2D tex = new Texture2D(2, 2);
                    tex.LoadImage(data);
                    return tex;
                case ".prefab":
                    return PrefabFormat.Load(Text(data), resolve);
                case ".font": case ".ttf": case ".otf":
                    return new Font();
                case ".shader":
                    string[] lines = Text(data).Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
                    return new Shader(lines.Length > 0 ? lines[0] : "", lines, true);
                case ".shadervariants":
                    return new ShaderVariantCollection();
            }
            using (JsonDocument doc = JsonDocument.Parse(data.Length == 0 ? Encoding.UTF8.GetBytes("{}") : data, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }))
            {
                JsonElement j = doc.RootElement;
                switch (ext)
                {
                    case ".mat":
                        return Material(j, resolve);
                    case ".atlas":
                        more = Atlas(j, resolve);
                        return null;
                    case ".audio":
                        return new AudioClip { m_Length = Number(j, "length", 0f) };
                    case ".anim":
                        return new AnimationClip { m_Length = Number(j, "length", 0f) };
                    case ".controller":
                        return Controller(j);
                    case ".navmesh":
                        return NavMesh(j);
                    case ".mesh":
                        return new Mesh { bounds = Box(j) };
                    case ".asset":
                        Type type = PrefabFormat.FindType(j.GetProperty("type").GetString());
                        if (type == null || !typeof(ScriptableObject).IsAssignableFrom(type))
                            throw new FormatException("no ScriptableObject type '" + j.GetProperty("type").GetString() + "'");
                        ScriptableObject so = ScriptableObject.CreateInstance(type);
                        if (j.TryGetProperty("fields", out JsonElement fields))
                            SerializedData.Overwrite(fields, so, resolve, true);
                        return so;
                }
            }
            Debug.LogWarning("Unknown asset kind '" + ext + "'.");
            return null;
        }

        static float Number(JsonElement j, string key, float fallback)
        {
            return j.TryGetProperty(key, out JsonElement v) ? v.GetSingle() : fallback;
        }

        static string Str(JsonElement j, string key)
        {
            return j.TryGetProperty(key, out JsonElement v) ? v.GetString() : null;
        }

        static Vector3 Vec(JsonElement j, string key, Vector3 fallback)
        {
            if (!j.TryGetProperty(key, out JsonElement v))
                return fallback;
            return new Vector3(Number(v, "x", 0f), Number(v, "y", 0f), Number(v, "z", 0f));
        }

        static Bounds Box(JsonElement j) { return new Bounds(Vec(j, "center", Vector3.zero), Vec(j, "size", Vector3.zero)); }

        static Material Material(JsonElement j, Func<string, Type, Object> resolve)
        {
            string shaderName = Str(j, "shader") ?? "";
            Shader shader = shaderName.StartsWith("@asset:", StringComparison.Ordinal)
                ? resolve(shaderName.Substring(7), typeof(Shader)) as Shader
                : UnityEngine.Shader.Find(shaderName);
            Material mat = new Material(shader ?? new Shader(shaderName, new string[0], false));
            if (j.TryGetProperty("properties", out JsonElement props))
                foreach (JsonProperty p in props.EnumerateObject())
                {
                    JsonElement v = p.Value;
                    if (v.ValueKind == JsonValueKind.Number)
                        mat.SetFloat(p.Name, v.GetSingle());
                    else if (v.ValueKind == JsonValueKind.String)
                        mat.SetTexture(p.Name, resolve(v.GetString().Replace("@asset:", ""), typeof(Texture)) as Texture);
                    else if (v.TryGetProperty("r", out _))
                        mat.SetColor(p.Name, new Color(Number(v, "r", 0f), Number(v, "g", 0f), Number(v, "b", 0f), Number(v, "a", 1f)));
                    else
                        mat.SetVector(p.Name, new Vector4(Number(v, "x", 0f), Number(v, "y", 0f), Number(v, "z", 0f), Number(v, "w", 0f)));
                }
            return mat;
        }

        static List<Object> Atlas(JsonElement j, Func<string, Type, Object> resolve)
        {
            List<Object> sprites = new List<Object>();
            Texture2D tex = Str(j, "texture") != null ? resolve(Str(j, "texture"), typeof(Texture2D)) as Texture2D : null;
            float w = 1f, h = 1f;
            foreach (JsonElement s in j.GetProperty("sprites").EnumerateArray())
            {
                w = Math.Max(w, Number(s, "x", 0f) + Number(s, "width", 0f));
                h = Math.Max(h, Number(s, "y", 0f) + Number(s, "height", 0f));
            }
            tex = tex ?? new Texture2D((int)w, (int)h) { name = "atlas placeholder" };
            foreach (JsonElement s in j.GetProperty("sprites").EnumerateArray())
                sprites.Add(Sprite.Make(tex, new Rect(Number(s, "x", 0f), Number(s, "y", 0f), Number(s, "width", 0f), Number(s, "height", 0f)), Str(s, "name")));
            return sprites;
        }

        static RuntimeAnimatorController Controller(JsonElement j)
        {
            RuntimeAnimatorController rac = new RuntimeAnimatorController { m_Layer = Str(j, "layer") ?? "Base Layer" };
            Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
            foreach (JsonElement s in j.GetProperty("states").EnumerateArray())
            {
                AnimatorState st = new AnimatorState
                {
                    Name = Str(s, "name"),
                    Loop = s.TryGetProperty("loop", out JsonElement loop) && loop.GetBoolean(),
                    Next = Str(s, "next")
                };
                string clipName = Str(s, "clip") ?? st.Name;
                if (!clips.TryGetValue(clipName, out st.Clip))
                    clips[clipName] = st.Clip = new AnimationClip { m_Name = clipName, m_Length = Number(s, "length", 1f) };
                if (s.TryGetProperty("when", out JsonElement when))
                    foreach (JsonProperty c in when.EnumerateObject())
                        st.When.Add((c.Name, c.Value.ValueKind == JsonValueKind.Number ? c.Value.GetSingle() : c.Value.GetBoolean()));
                rac.m_States.Add(st);
            }
            rac.m_Default = Str(j, "default") ?? (rac.m_States.Count > 0 ? rac.m_States[0].Name : null);
            rac.m_Clips = new List<AnimationClip>(clips.Values).ToArray();
            return rac;
        }

        static NavMeshData NavMesh(JsonElement j)
        {
            NavMeshData data = new NavMeshData
            {
                m_SourceBounds = Box(j),
                m_Position = Vec(j, "position", Vector3.zero)
            };
            if (j.TryGetProperty("rotation", out JsonElement r))
                data.m_Rotation = new Quaternion(Number(r, "x", 0f), Number(r, "y", 0f), Number(r, "z", 0f), Number(r, "w", 1f));
            if (j.TryGetProperty("areas", out JsonElement areas))
                foreach (JsonElement a in areas.EnumerateArray())
                    data.m_Areas.Add((Box(a), (int)Number(a, "area", 0f)));
            else
                data.m_Areas.Add((data.m_SourceBounds, 0));
            return data;
        }
    }
}
