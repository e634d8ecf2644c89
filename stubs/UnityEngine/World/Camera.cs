// Stand-in for Unity's Camera, CameraClearFlags, DepthTextureMode and Graphics: real projection math, no pixels drawn.
// The matrices follow Unity's (OpenGL) conventions. Each frame OnRenderImage(source, destination) is sent to the
// enabled cameras' objects, so image effects run their passes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CameraClearFlags
    {
        Skybox = 1,
        SolidColor = 2,
        Depth = 3,
        Nothing = 4
    }

    [Flags]
    public enum DepthTextureMode
    {
        None = 0,
        Depth = 1,
        DepthNormals = 2,
        MotionVectors = 4
    }

    public sealed class Camera : Behaviour
    {
        static readonly List<Camera> s_Cameras = new List<Camera>();
        static bool s_Hooked;

        [NonSerialized] RenderTexture m_Source;

        static Camera()
        {
            EngineLoop.Resetting += () => s_Hooked = false;
        }

        public float fieldOfView { get; set; } = 60f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public int eventMask { get; set; } = -1;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Color backgroundColor { get; set; } = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0f);
        public RenderTexture targetTexture { get; set; }
        public bool allowHDR { get; set; } = true;
        public DepthTextureMode depthTextureMode { get; set; }

        // The target texture's size, else the screen's.
        public int pixelWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
        /// <summary>
        /// No viewport rect is applied here, so both sizes are those of the whole target; Unity's
        /// pixel sizes are the rect's share of the target.
        /// </summary>
        public int pixelHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }
        public float aspect { get { return pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f; } }

        void Awake()
        {
            s_Cameras.RemoveAll(c => c.m_Destroyed);
            s_Cameras.Add(this);
            if (!s_Hooked)
            {
                s_Hooked = true;
                EngineLoop.RunEachFrame(RenderAll);
            }
        }

        static bool Live(Camera c) { return !c.m_Destroyed && c.enabled && c.gameObject.activeInHierarchy; }

        // The first enabled camera tagged "MainCamera".
        public static Camera main { get { return s_Cameras.Find(c => Live(c) && c.CompareTag("MainCamera")); } }

        public static Camera[] allCameras { get { return s_Cameras.FindAll(Live).ToArray(); } }

        static bool RenderAll()
        {
            foreach (Camera c in allCameras)
            {
                if (c.m_Source == null || c.m_Source.width != c.pixelWidth || c.m_Source.height != c.pixelHeight)
                    c.m_Source = new RenderTexture(c.pixelWidth, c.pixelHeight, 24, RenderTextureFormat.Default) { name = "CameraSource" };
                EngineLoop.SendMessage(c.gameObject, "OnRenderImage", c.m_Source, c.targetTexture);
            }
            return !s_Hooked;
        }

        // World to camera space, where the camera looks down -z (scale ignored).
        public Matrix4x4 worldToCameraMatrix
        {
            get
            {
                Matrix4x4 m = Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one).inverse;
                for (int c = 0; c < 4; c++)
                    m[2, c] = -m[2, c];
                return m;
            }
        }

        public Matrix4x4 cameraToWorldMatrix { get { return worldToCameraMatrix.inverse; } }

        /// <summary>
        /// This is read-only and rebuilt from the fields on each read, as is aspect; Unity's camera
        /// also lets a custom projection matrix or aspect be set.
        /// </summary>
        public Matrix4x4 projectionMatrix
        {
            get
            {
                float n = nearClipPlane, f = farClipPlane;
                Matrix4x4 p = new Matrix4x4();
                if (orthographic)
                {
                    p.m00 = 1f / (orthographicSize * aspect);
                    p.m11 = 1f / orthographicSize;
                    p.m22 = -2f / (f - n);
                    p.m23 = -(f + n) / (f - n);
                    p.m33 = 1f;
                }
                else
                {
                    float cot = 1f / Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
                    p.m00 = cot / aspect;
                    p.m11 = cot;
                    p.m22 = -(f + n) / (f - n);
                    p.m23 = -2f * f * n / (f - n);
                    p.m32 = -1f;
                }
                return p;
            }
        }

        // Pixels from the bottom left; z is the distance in front of the camera.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 view = worldToCameraMatrix.MultiplyPoint3x4(position);
            Vector4 clip = projectionMatrix * new Vector4(view.x, view.y, view.z, 1f);
            float w = clip.w == 0f ? 1f : clip.w;
            return new Vector3((clip.x / w + 1f) * 0.5f * pixelWidth, (clip.y / w + 1f) * 0.5f * pixelHeight, -view.z);
        }

        // The point z in front of the camera under the screen position.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float x = position.x / pixelWidth * 2f - 1f, y = position.y / pixelHeight * 2f - 1f;
            float halfHeight = orthographic ? orthographicSize : position.z * Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
            return cameraToWorldMatrix.MultiplyPoint3x4(new Vector3(x * halfHeight * aspect, y * halfHeight, -position.z));
        }

        // From the near plane through the screen position.
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 near = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            Vector3 far = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane + 1f));
            return new Ray(near, far - near);
        }
    }

    // No pixels are drawn.
    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest) { }
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass) { }
    }
}
