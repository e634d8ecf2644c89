/*
 * Loads and holds the UI's shared asset bundles: a font bundle, a loading-screen prefab and a set
 * of atlas bundles. Each is requested through ResManager with a callback that stores the result in
 * a field of this singleton. The font and load-view methods return the Coroutine from ResManager
 * so callers can yield on it, and their IE wrappers offer the same wait as an IEnumerator. Atlas
 * bundles stay in a path-keyed dictionary until other code gets, pops, removes or destroys them,
 * and ReleaseAllRes unloads whatever is still held.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Zero.TelnoLio;
using Zero.TelnoLio.Base;

namespace Zero.TelnoLio.UI {
    /// <summary>
    /// UI资源加载
    /// </summary>
    public class UIResLoadMgr {
        /// <summary>
        /// Created eagerly when the class is first used; Instance returns this same object on every
        /// access.
        /// </summary>
        private static UIResLoadMgr _instance = new UIResLoadMgr();
        public static UIResLoadMgr Instance
        {
            get
            {
                if (null != _instance)
                    return _instance;
                else
                    return _instance;
            }
        }

        /// <summary>
        /// 当前默认字体
        /// </summary>
        public Font font {
            get { return _font; }
            set { _font = value; }
        }

        private AssetBundle _fontAB = null;
        private Font _font = null;   
        /// <summary>
        /// The callback stores the bundle and the font read from it by a fixed asset name into
        /// _fontAB and _font; on a null asset both fields keep their previous values and only an
        /// error is logged.
        /// </summary>
        public Coroutine PrepareFont(string fontPath) {
            ResManager.SimLoadFinished onLoadFinished =
            (asset) => {
                if(asset != null) {
                    _fontAB = asset as AssetBundle;
                    _font = _fontAB.LoadAsset("FZY4JW") as Font;
                }
                else {
                    ZLogger.Error("Font load error, all text will not display");
                }
            };
            // Returning ResManager's Coroutine lets a caller yield on the load, while the callback
            // above is what fills the font fields.
            return ResManager.Instance.SimLoadAB(fontPath, onLoadFinished);
        }

        /// <summary>
        /// Lets IEnumerator-based code chain the font load; it finishes when the Coroutine from
        /// PrepareFont does.
        /// </summary>
        public IEnumerator IEPrepareFont(string fontPath) {
            yield return PrepareFont(fontPath);
        }

        private GameObject _loadViewGO = null;
        public GameObject loadViewGO { get { return _loadViewGO; } }
        /// <summary>
        /// Replaces the loading-screen instance: any earlier one is destroyed first so only one
        /// copy sits under the top layer, the new one is parented there with a background added,
        /// and onLoadViewSucceed runs with its exceptions logged instead of thrown into the loader.
        /// </summary>
        public Coroutine PrepareLoadView(string loadViewPath, Action onLoadViewSucceed) {
            ResManager.SimLoadFinished onLoadFinished =
            (asset) => {
                GameObject layer = null;
                GameObject bgGO = null;
                if(asset != null) {
                    if(_loadViewGO != null) {
                        GameObject.Destroy(_loadViewGO);
                        _loadViewGO = null;
                    }

                    layer = GameObject.Find("URoot/Canvas/TopLayer");

                    _loadViewGO = GameObject.Instantiate(asset as GameObject);
                    // Passing false keeps the prefab's local position, rotation and scale relative
                    // to the new parent instead of preserving its world transform.
                    _loadViewGO.transform.SetParent(layer.transform, false);
                    bgGO = Plugins.UI.CommonBG.Instance.AddBG(_loadViewGO.transform);
                    if(onLoadViewSucceed != null) {
                        try {
                            onLoadViewSucceed();
                        }
                        catch(Exception e) {
                            ZLogger.Error("UIResLoadMgr PrepareLoadView onLoadViewLoaded Error ({0})", e.Message);
                        }
                    }
                }
                // Runs on failure too: with a null asset the old instance is not destroyed, so
                // GameLoadingView receives the previous _loadViewGO, or null, together with a null
                // background.
                GameLoadingView.Instance.SetViewGO(_loadViewGO, bgGO);
            };
            return ResManager.Instance.SimLoadRes(loadViewPath, onLoadFinished);
        }

        public IEnumerator IEPrepareLoadView(string loadViewPath, Action onLoadViewSucceed) {
            yield return PrepareLoadView(loadViewPath, onLoadViewSucceed);
        }

        public delegate void UILoadFinished(GameObject go);

        /// <summary>
        /// Keyed by the exact path string passed to PrepareAtlasRes; a later load of the same path
        /// overwrites the earlier entry.
        /// </summary>
        private Dictionary<string, AssetBundle> _atlasABDict = new Dictionary<string, AssetBundle>();
        /// <summary>
        /// Starts one load per path and counts completions in curAtlasNum, which every callback
        /// shares. Failed loads count too, so with three paths onOneLoaded runs three times and
        /// onAllLoaded runs once, on the third completion, whatever the results. With an empty
        /// array no load starts and neither callback runs.
        /// </summary>
        public void PrepareAtlasRes(string[] atlasPaths, Action onAllLoaded, Action onOneLoaded) {
            var atlasTotalNum = atlasPaths.Length;
            var curAtlasNum = 0;
            for(int i = 0; i < atlasTotalNum; i++) {
                // Declared inside the loop so each callback captures its own path, not the last
                // one.
                string curAtlasPath = atlasPaths[i];

                ResManager.Instance.SimLoadAB(curAtlasPath,
                    asset => {
                        if(asset != null) {
                            var ab = asset as AssetBundle;
                            if(ab != null) {
                                _atlasABDict[curAtlasPath] = ab;
                            }
                            else {
                                ZLogger.Error("Atlas Load {0} is not AssetBundle ({1})", curAtlasPath, asset.GetType());
                            }
                        }
                        else {
                            ZLogger.Error("Atlas Load {0} Error", curAtlasPath);
                        }
                        curAtlasNum++;

                        if(onOneLoaded != null) {
                            try {
                                onOneLoaded();
                            }
                            catch(Exception e) {
                                ZLogger.Error("UIResLoadMgr PrepareAtlasRes onOneLoaded ({0})", e.Message);
                            }
                        }
                        if(curAtlasNum >= atlasTotalNum) {
                            if(onAllLoaded != null) {
                                try {
                                    onAllLoaded();
                                }
                                catch(Exception e) {
                                    ZLogger.Error("UIResLoadMgr PrepareAtlasRes onAllLoaded ({0})", e.Message);
                                }
                            }
                        }
                    }
                );
            }
        }

        /// <summary>
        /// Looks up without removing, so the bundle stays held here and is still unloaded by
        /// ReleaseAllRes.
        /// </summary>
        public UnityEngine.Object GetAtlasRes(string atlas) {
            AssetBundle ret = null;
            if(_atlasABDict.TryGetValue(atlas, out ret)) {
                return ret;
            }
            return null;
        }

        /// <summary>
        /// Hands the bundle to the caller: the entry is removed without unloading, so ReleaseAllRes
        /// no longer touches it.
        /// </summary>
        public UnityEngine.Object PopAtlasRes(string atlas) {
            AssetBundle ret = null;
            if(_atlasABDict.TryGetValue(atlas, out ret)) {
                _atlasABDict.Remove(atlas);
                return ret;
            }
            return null;
        }

        /// <summary>
        /// Drops the reference only; the bundle is not unloaded.
        /// </summary>
        public void RemoveAtlasRes(string atlas) {
            _atlasABDict.Remove(atlas);
        }
        /// <summary>
        /// 内部调用AssetBundle.Unload(true).
        /// </summary>
        public void DestroyAtlasRes(string atlas) {
            // Missing names are ignored; the entry is removed after unloading so later lookups
            // return null.
            AssetBundle ret = null;
            if(_atlasABDict.TryGetValue(atlas, out ret)) {
                ret.Unload(true);
                _atlasABDict.Remove(atlas);
            }
        }

        /// <summary>
        /// Leaves the font and atlas fields of this class alone; those are released only by
        /// ReleaseAllRes or the atlas methods.
        /// </summary>
        public void ClearRes() {
            ResManager.Instance.Clearup();
            System.GC.Collect();
        }
        /// <summary>
        ///卸载全部没使用的Asset
        /// </summary>
        public void ClearUnusedAssets() {
            Resources.UnloadUnusedAssets();
        }
        /// <summary>
        /// Unloads the font asset before its bundle, then unloads every atlas bundle still in the
        /// dictionary with Unload(true) and empties it; atlases already popped are not included.
        /// </summary>
        public void ReleaseAllRes() {
            if(_font != null) {
                Resources.UnloadAsset(_font);
                _font = null;
            }
            if(_fontAB != null) {
                _fontAB.Unload(true);
                _fontAB = null;
            }

            var iter = _atlasABDict.GetEnumerator();
            while(iter.MoveNext()) {
                iter.Current.Value.Unload(true);
            }
            _atlasABDict.Clear();
        }
    }
}
