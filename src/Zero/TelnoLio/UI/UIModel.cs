/*
 * Renders 3D models for the UI with a dedicated orthographic camera that draws into a
 * RenderTexture, which a RawImage then displays. The constructor stores the size and format
 * settings and creates a root object under the given parent, offset by the id. It then builds the
 * camera and texture, falling back to the Default format when the requested one is unsupported.
 * For texture formats without an alpha channel, it also creates a material using a transparent
 * alpha pattern shader, which is fed a background colour. Destroy frees the root, the texture and
 * the material.
 */
using UnityEngine;
using UnityEngine.UI;
using Zero.TelnoLio.Base;
using Zero.TelnoLio.Game;

namespace Zero.TelnoLio.UI
{
    //==========================
    //UI界面上的3D模型
    //==========================
    public class UIModel
    {
        /// <summary>
        /// ResetSizeAndPosition and SetDefaultCamera restore the camera to these defaults.
        /// </summary>
        private static readonly Vector3 defaultCameraLocalPosition = new Vector3(-0.14f, 4f, 0.29f);
        private static readonly float defaultOrthographicSize = 1.5f;//正交摄像机的摄像头尺寸
        /// <summary>
        /// This is a mid grey with alpha 0, so the cleared background is transparent in textures
        /// that keep alpha.
        /// </summary>
        private static readonly Color defaultCameraBgColor = new Color(130f / 255f, 130f / 255f, 130f / 255f, 0f);
        /// <summary>
        /// Passed as the RenderTexture's depth buffer bits, not as the camera depth, which is set
        /// to 3.
        /// </summary>
        private static readonly int defaultCameraDepth = 16;
        private static readonly string transparentAlphaPatternShader = "X7/UI/TransparentAlphaPattern";
        private static readonly float transparentAlphaPatternShader_BGDiff = 0.02f;

        private uint _index;
        private RenderTexture _cameraTexture;
        private Material _mat;
        private GameObject _cameraObj;
        private GameObject _Root;
        private Color _bgColor;
        private Camera _camera;
        private int _sizeX;
        private int _sizeY;
        private RenderTextureFormat _textureFormat;
        private int _mode;
        private int _ratioMode;

        public int Mode => _mode;
        public int ratioMode => _ratioMode;

        /// <summary>
        /// InitCamera must run last because it needs the sizes and format from SetMode and the root
        /// from CreateGoRoot.
        /// </summary>
        public UIModel(uint id, GameObject parentRoot, int mode, int ratiomode, int sizeX, int sizeY, RenderTextureFormat rt_format)
        {
            _bgColor = defaultCameraBgColor;
            _mat = null;
            SetMode(mode, ratiomode, sizeX, sizeY, rt_format);
            CreateGoRoot(id, parentRoot);
            InitCamera();
        }

        public GameObject GetUIModelRoot()
        {
            return _Root;
        }

        /// <summary>
        /// Destroying the root also removes the camera child. The texture and material are separate
        /// objects, so they are freed explicitly.
        /// </summary>
        public void Destroy()
        {
            GameObject.Destroy(_Root);
            _cameraTexture.Release();
            GameObject.Destroy(_cameraTexture);
            GameObject.Destroy(_mat);
        }

        public void ResetSizeAndPosition()
        {
            // Only the position and orthographic size are restored, while rotation, clipping and
            // colour are left as they are.
            Camera camera = _cameraObj.GetComponent<Camera>();
            camera.transform.localPosition = defaultCameraLocalPosition;
            camera.orthographicSize = defaultOrthographicSize;
        }

        public void SetSizeAndPosition(float _size, Vector3 position)
        {
            if (_cameraObj == null || _cameraObj.GetComponent<Camera>() == null)
            {
                ZLogger.Error("camera go state is {0}, com state is {1}",
                    _cameraObj, _cameraObj.GetComponent<Camera>());
            }
            Camera camera = _cameraObj.GetComponent<Camera>();
            camera.transform.localPosition = position;
            camera.orthographicSize = _size;
        }

        public void SetRawImage(RawImage rawImage)
        {
            // _mat is null when the texture format has alpha, so the RawImage then gets no custom
            // material.
            rawImage.texture = _cameraTexture;
            rawImage.material = _mat;
        }

        public void SetActive(bool active)
        {
            if (null != _Root)
            {
                _Root.SetActive(active);
            }
        }

        public bool IsActive()
        {
            if (null != _Root)
            {
                return _Root.activeSelf;
            }
            return false;
        }

        public void HideModel()
        {
            if(_Root!=null)
            {
                _Root.SetActive(false);
            }
        }

        /// <summary>
        /// The camera always takes the colour. The pattern material takes it only when it exists
        /// and exposes _BGColor.
        /// </summary>
        public void SetBgColor(Color c)
        {
            _bgColor = c;
            _camera.backgroundColor = _bgColor;
            if (_mat != null && _mat.HasProperty("_BGColor"))
                _mat.SetColor("_BGColor", _bgColor);
        }

        /// <summary>
        /// new Color(r, g, b) has alpha 1, unlike the default background's 0.
        /// </summary>
        public void SetBgColor(float r, float g, float b)
        {
            SetBgColor(new Color(r, g, b));
        }

        private void SetMode(int mode, int ratiomode, int sizeX, int sizeY, RenderTextureFormat rt_format)
        {
            _mode = mode;
            _ratioMode = ratiomode;
            _sizeX = sizeX;
            _sizeY = sizeY;
            _textureFormat = rt_format;
        }

        private void CreateGoRoot(uint id, GameObject parentRoot)
        {
            _index = id;
            _Root = new GameObject("model" + _index);
            _Root.transform.parent = parentRoot.transform;
            // Ids are spaced 100 units apart on x at height 10000, so id 3 sits at (300, 10000,
            // 0.29).
            _Root.transform.position = new Vector3(100f * _index, 10000f, 0.29f);
        }

        private void InitCamera()//正交摄像机
        {
            // If neither the requested nor the Default format is supported, nothing is created,
            // and _cameraTexture, _cameraObj and _camera stay null.
            if (!CheckSupport()) return;
            _cameraTexture = new RenderTexture(_sizeX, _sizeY, defaultCameraDepth, _textureFormat);
            _cameraObj = new GameObject("model" + _index + "-Camera");

            _cameraObj.transform.parent = _Root.transform;
            _camera = _cameraObj.AddComponent<Camera>();
            SetDefaultCamera();
            // The pattern material is built only for formats that CheckSupportAlpha rejects.
            // SetBgColor then pushes the default colour to both the camera and the material.
            if (_mat == null && !CheckSupportAlpha(_cameraTexture.format))
            {
                _mat = new Material(ShaderManager.Instance.FindShader(transparentAlphaPatternShader));
                _mat.SetFloat("_BGDiff", transparentAlphaPatternShader_BGDiff);
                SetBgColor(defaultCameraBgColor);
            }
        }

        public Camera GetCamera()
        {
            return _camera;
        }

        public void SetDefaultCamera()
        {
            _camera.transform.localPosition = defaultCameraLocalPosition;
            _camera.farClipPlane = 100f;
            _camera.nearClipPlane = 0.1f;
            _camera.transform.rotation = Quaternion.Euler(new Vector3(13f, 0f, 0f));
            _camera.targetTexture = _cameraTexture;
            _camera.clearFlags = CameraClearFlags.SolidColor;
            // The camera sees only the UIModel layer, so models must be on that layer to appear.
            _camera.cullingMask = 1 << LayerType.Layer_UIModel_L;
            _camera.depth = 3f;
            // Field of view has no effect while orthographic is true.
            _camera.fieldOfView = 40f;
            _camera.orthographicSize = defaultOrthographicSize;
            _camera.gameObject.layer = LayerType.Layer_UIModel_L;
            _camera.allowHDR = false;
            _camera.orthographic = true;

            _camera.backgroundColor = defaultCameraBgColor;

        }

        private bool CheckSupportFormat(RenderTextureFormat format)
        {
            if (!SystemInfo.SupportsRenderTextureFormat(format))
            {
                ZLogger.Error("The RenderTextFormat {0} is not support!", format);
                return false;
            }
            return true;
        }

        private bool CheckSupport()
        {
            //这一全的目的是，先判断指定格式是否为合法支持的格式
            //如果否，就使用默认的兼容格式来处理
            if (!CheckSupportFormat(_textureFormat))
            {
                // _textureFormat is overwritten here, so the texture and the later alpha check
                // both use the fallback format.
                _textureFormat = RenderTextureFormat.Default;
                return CheckSupportFormat(_textureFormat);
            }
            return true;

        }

        /// <summary>
        /// Only these three ARGB formats count as having alpha. Every other format, Default
        /// included, gets the pattern material.
        /// </summary>
        private bool CheckSupportAlpha(RenderTextureFormat format)
        {
            switch (format)
            {
                case RenderTextureFormat.ARGB32:
                case RenderTextureFormat.ARGB4444:
                case RenderTextureFormat.ARGB1555:
                    return true;
                default:
                    return false;
            }
        }
    }
}
