// Stand-in for Unity's Renderer kinds, MeshFilter, Mesh, ParticleSystem, LightmapSettings and rendering enums.
// Materials, sorting and lightmap values are kept; bounds follow the mesh and the transform; nothing is drawn.
using System;

namespace UnityEngine
{
    public enum LightmapsMode
    {
        NonDirectional = 0,
        CombinedDirectional = 1
    }

    public enum BlendWeights
    {
        OneBone = 1,
        TwoBones = 2,
        FourBones = 4
    }

    public enum ShadowProjection
    {
        CloseFit = 0,
        StableFit = 1
    }

    public static class LightmapSettings
    {
        public static LightmapsMode lightmapsMode { get; set; } = LightmapsMode.CombinedDirectional;
    }

    public sealed class Mesh : Object
    {
        public Bounds bounds { get; set; }
    }

    public sealed class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }
    }

    public class Renderer : Component
    {
        [NonSerialized] Material m_Instance;

        public bool enabled { get; set; } = true;
        public Material sharedMaterial { get; set; }
        public int lightmapIndex { get; set; } = -1;
        public Vector4 lightmapScaleOffset { get; set; } = new Vector4(1f, 1f, 0f, 0f);
        public string sortingLayerName { get; set; } = "Default";
        public int sortingOrder { get; set; }

        // The renderer's own copy of its shared material, made at the first use, as Unity does.
        public Material material
        {
            get
            {
                if (m_Instance == null || m_Instance != sharedMaterial)
                {
                    m_Instance = sharedMaterial != null ? new Material(sharedMaterial) { name = sharedMaterial.name + " (Instance)" } : null;
                    sharedMaterial = m_Instance;
                }
                return m_Instance;
            }
            set { sharedMaterial = m_Instance = value; }
        }

        internal virtual Bounds LocalBounds { get { return new Bounds(); } }

        // The world box around the local bounds' eight corners.
        public Bounds bounds
        {
            get
            {
                Bounds local = LocalBounds;
                Matrix4x4 m = transform.localToWorldMatrix;
                Vector3 min = local.min, max = local.max;
                Bounds world = new Bounds(m.MultiplyPoint3x4(min), Vector3.zero);
                for (int i = 1; i < 8; i++)
                    world.Encapsulate(m.MultiplyPoint3x4(new Vector3((i & 1) != 0 ? max.x : min.x, (i & 2) != 0 ? max.y : min.y, (i & 4) != 0 ? max.z : min.z)));
                return world;
            }
        }
    }

    public sealed class MeshRenderer : Renderer
    {
        internal override Bounds LocalBounds
        {
            get
            {
                MeshFilter f = GetComponent<MeshFilter>();
                return f != null && f.sharedMesh != null ? f.sharedMesh.bounds : new Bounds();
            }
        }
    }

    public sealed class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }
        public Bounds localBounds { get; set; }

        internal override Bounds LocalBounds { get { return localBounds; } }
    }

    public sealed class TrailRenderer : Renderer
    {
        // No trail points are kept, so there is nothing to clear.
        public void Clear() { }
    }

    public sealed class ParticleSystem : Component
    {
    }
}
