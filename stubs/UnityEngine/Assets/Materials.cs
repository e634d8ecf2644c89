// Stand-in for Unity's Material, Shader and ShaderVariantCollection: names and property values only, no rendering.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        [NonSerialized] Dictionary<string, float> m_Floats = new Dictionary<string, float>();
        [NonSerialized] Dictionary<string, Vector4> m_Vectors = new Dictionary<string, Vector4>();
        [NonSerialized] Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();

        public Material(Shader shader) { this.shader = shader; }

        public Material(Material source)
        {
            shader = source.shader;
            m_Name = source.m_Name;
            m_Floats = new Dictionary<string, float>(source.m_Floats);
            m_Vectors = new Dictionary<string, Vector4>(source.m_Vectors);
            m_Textures = new Dictionary<string, Texture>(source.m_Textures);
        }

        public Shader shader { get; set; }

        // A property the material has a value for or its shader declares.
        public bool HasProperty(string name)
        {
            return m_Floats.ContainsKey(name) || m_Vectors.ContainsKey(name) || m_Textures.ContainsKey(name)
                || (shader != null && shader.m_Properties.Contains(name));
        }

        public void SetFloat(string name, float value) { m_Floats[name] = value; }
        public float GetFloat(string name) { return m_Floats.TryGetValue(name, out float f) ? f : 0f; }
        public void SetInt(string name, int value) { m_Floats[name] = value; }
        public int GetInt(string name) { return (int)GetFloat(name); }
        public void SetColor(string name, Color value) { m_Vectors[name] = new Vector4(value.r, value.g, value.b, value.a); }
        public void SetVector(string name, Vector4 value) { m_Vectors[name] = value; }
        public Vector4 GetVector(string name) { return m_Vectors.TryGetValue(name, out Vector4 v) ? v : Vector4.zero; }
        public void SetTexture(string name, Texture value) { m_Textures[name] = value; }
        public Texture GetTexture(string name) { return m_Textures.TryGetValue(name, out Texture t) ? t : null; }

        internal override Object CloneAsset() { return new Material(this); }
    }

    public sealed class Shader : Object
    {
        static readonly List<Shader> s_Loaded = new List<Shader>();

        internal readonly HashSet<string> m_Properties;

        // Stand-in: shaders come from asset files; findable ones are those Shader.Find may return.
        internal Shader(string name, IEnumerable<string> properties, bool findable)
        {
            m_Name = name;
            m_Properties = new HashSet<string>(properties);
            if (findable)
            {
                s_Loaded.RemoveAll(s => s.m_Destroyed);
                s_Loaded.Add(this);
            }
        }

        // No GPU: every shader runs.
        public bool isSupported { get { return true; } }

        // Among the shaders loaded and not destroyed.
        public static Shader Find(string name)
        {
            return s_Loaded.Find(s => !s.m_Destroyed && s.m_Name == name);
        }
    }

    public sealed class ShaderVariantCollection : Object
    {
        // No GPU: there is nothing to compile ahead.
        public void WarmUp() { }
    }
}
