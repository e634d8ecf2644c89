/*
 * Loads shaders in two stages. Init fetches the shader bundle and warms up its shader variant
 * collection. It then loads the shader list into an AssetLoadDict, and only after that does it
 * call the caller's callback. FindShader looks names up in that list first, then through
 * Shader.Find, then falls back to a default shader from the list, so a null result means all three
 * failed. Destroy releases the list and unloads the bundle.
 */
using System;
using Zero.TelnoLio.Base;
using UnityEngine;

namespace Zero.TelnoLio.Game
{
    public class ShaderManager
    {
        private static readonly ShaderManager _instance = new ShaderManager();

        public static ShaderManager Instance
        {
            get { return ShaderManager._instance; }
        }
        
        private ShaderManager()
        {
        }

        /// <summary>
        /// Fallback used by FindShader. It is looked up in the shader list only, so it must be
        /// listed there to be found.
        /// </summary>
        private readonly string _defaultShaderName = "X1/Diffuse";
        private AssetLoadDict _shaderDict = new AssetLoadDict();
        private Action _onLoaded = null;
        private readonly string _allShaderName = "Zero/Shader/AllShader";
        private readonly string _CurShaderVariantsName = "CurShaderVariants";
        /// <summary>
        /// Kept loaded after Init so its shaders remain usable. Destroy unloads it with
        /// Unload(true).
        /// </summary>
        private AssetBundle _allShaders = null;

        public void Init(Action onLoaded)
        {
            _onLoaded = onLoaded;
            ResManager.Instance.SimLoadAB(_allShaderName, OnShaderLoaded);
        }

        public void Destroy()
        {
            _shaderDict.Destroy();

            if (_allShaders != null)
            {
                _allShaders.Unload(true);
            }
        }

        public Shader FindShader(string shaderName)
        {
            Shader re = null;
            re = _shaderDict.GetAsset<Shader>(shaderName);
            if (re == null)
            {
                ZLogger.Warning("在ShaderList中找不到shader：{0}", shaderName);
                // Shader.Find can locate shaders that are already loaded or included in the build.
                // A miss in the list can therefore still succeed here, with only a warning.
                re = Shader.Find(shaderName);

                if (re == null)
                {
                    re = _shaderDict.GetAsset<Shader>(_defaultShaderName);
                    if (re == null)
                    {
                        ZLogger.Error("找不到shader：{0}，默认的shader也找不到：{1}", shaderName, _defaultShaderName);
                    }
                    else
                    {
                        ZLogger.Warning("找不到shader：{0}，使用默认的shader【{1}】代替", shaderName, _defaultShaderName);
                    }
                }
            }

            return re;
        }

        public void RefreshShaders(GameObject go)
        {
        }

        void OnShaderLoaded(UnityEngine.Object asset)
        {
            _allShaders = asset as AssetBundle;

            if (_allShaders != null)
            {
                // WarmUp compiles the variants in the collection up front rather than the first
                // time they are drawn.
                ShaderVariantCollection svc =  _allShaders.LoadAsset<ShaderVariantCollection>(_CurShaderVariantsName);
                if (svc != null)
                {
                    svc.WarmUp();
                }
            }
            else
            {
                ZLogger.Error("Load AllShader Error!");
            }

            // The list is loaded even if the bundle failed, so the Init callback still fires.
            _shaderDict.Load(GameCommPaths.ShaderListFileResPath, OnShaderListLoaded);
        }

        void OnShaderListLoaded(bool result, object param)
        {
            if (_onLoaded != null)
            {
                // Exceptions from the callback are caught and logged, so the callback is still
                // cleared and runs at most once per Init. The load result is not passed on.
                try
                {
                    _onLoaded();
                }
                catch(Exception e)
                {
                    ZLogger.Error("ShaderManager OnShaderListLoaded onLoaded callback error {0}", e.Message);
                }
                _onLoaded = null;
            }
        }
    }
}
