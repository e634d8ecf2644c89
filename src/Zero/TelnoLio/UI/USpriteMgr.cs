/*
 * Supplies sprites and materials for UI Images from atlas asset bundles, each wrapped in an
 * AssetLoadDict and kept in _atlasDict by atlas name. The expected order is PrepareAtlas, which
 * has UIResLoadMgr preload every listed atlas once, then InitAtlas after that finishes, which pops
 * those bundles into _atlasDict. SetImageSprite serves an Image at once when its atlas is in
 * _atlasDict; otherwise it shows a default sprite, queues the request in _imageInfoListDict and
 * starts at most one load per atlas, whose completion in OnLoadUIAtlasComplete assigns every
 * queued sprite. Destroy releases all atlases and resets the init flags so preparation can run
 * again.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using Zero.TelnoLio.Game;
using Zero.TelnoLio.Base;
using Zero.TelnoLio;

namespace Zero.TelnoLio.UI {
    /// <summary>
    /// UI图片加载(Resource，精灵图,Material)
    /// </summary>
    public class USpriteMgr {
        #region 常量
        /// <summary>
        /// Both bases start equal and SetAtlasBasePath sets them apart; most atlas paths use the
        /// mapped base, while names containing '|' use the plain one.
        /// </summary>
        private string _atlasBasePath = "Zero/UI/Atlas/";
        private string _atlasThemeParkMapBasePath = "Zero/UI/Atlas/";
        #endregion

        /// <summary>
        /// Atlases ready for lookup, keyed by atlas name rather than by path.
        /// </summary>
        private Dictionary<string, AssetLoadDict> _atlasDict = new Dictionary<string, AssetLoadDict>();
        /// <summary>
        /// Requests waiting on an atlas load, one entry per atlas name, present from the first
        /// request until the load completes or Destroy clears it.
        /// </summary>
        private Dictionary<string, ImageCachedInfoList> _imageInfoListDict = new Dictionary<string, ImageCachedInfoList>();

        /// <summary>
        /// _isInit lets PrepareAtlas run only once until Destroy; _InitLoaded is set only when
        /// every preload has completed and gates InitAtlas.
        /// </summary>
        private bool _isInit = false;
        private bool _InitLoaded = false;
        /// <summary>
        /// Names still waiting to move from UIResLoadMgr into _atlasDict; names leave when
        /// InitAtlas or SetImageSprite takes them, and a list becomes null once nothing is left in
        /// it.
        /// </summary>
        private List<string> _dependAtlasNames = null;
        private List<string> _undependAtlasNames = null;

        private static USpriteMgr _instance = null;
        /// <summary>
        /// Created on first access.
        /// </summary>
        public static USpriteMgr Instance {
            get {
                if(null != _instance)
                {
                }
                else
                {
                    _instance = new USpriteMgr();
                }
                return _instance;
            }
        }

        /// <summary>
        /// basePath must end with '/' because paths are built by plain concatenation. The map base
        /// path is basePath mapped through the theme-park content map.
        /// </summary>
        public void SetAtlasBasePath(string basePath) {
            ZLogger.Assert(basePath.EndsWith("/"));
            _atlasBasePath = basePath;
            _atlasThemeParkMapBasePath = GameTPHelper.GetTPMapPath(basePath);
        }

        /// <summary>
        /// Builds one path per name, depend names first and undepend names after them at index
        /// minus the depend count: with depend A, B and undepend C, index 2 gives the mapped base
        /// plus C. Later calls are ignored until Destroy, even with other names. The wrapper passed
        /// as the all-loaded callback sets _InitLoaded before forwarding, and onOneLoaded goes
        /// straight to UIResLoadMgr.
        /// </summary>
        public void PrepareAtlas(string[] dependAtlasNames, string[] undependAtlasNames, Action onAllLoaded, Action onOneLoaded = null) {
            if(!_isInit) {
                _isInit = true;
                _dependAtlasNames = new List<string>(dependAtlasNames);
                _undependAtlasNames = new List<string>(undependAtlasNames);
                var dependAtlasNum = dependAtlasNames.Length;
                var undependAtlasNum = undependAtlasNames.Length;
                var atlasTotalNum = dependAtlasNum + undependAtlasNum;
                var atlasPaths = new string[atlasTotalNum];


                for(int i = 0; i < atlasTotalNum; i++) {
                    if(i < dependAtlasNames.Length) {
                        atlasPaths[i] = _atlasThemeParkMapBasePath + dependAtlasNames[i];
                    }
                    else {
                        atlasPaths[i] = _atlasThemeParkMapBasePath + undependAtlasNames[i - dependAtlasNames.Length];
                    }
                }

                UIResLoadMgr.Instance.PrepareAtlasRes(atlasPaths, () => {
                    _InitLoaded = true;
                    if(onAllLoaded != null) {
                        try {
                            onAllLoaded();
                        }
                        catch(Exception e) {
                            ZLogger.Error("USpriteMgr Init onAllLoaded Error ({0})", e.Message);
                        }
                    }
                }, onOneLoaded);
            }
        }

        /// <summary>
        /// Does nothing until every preload has finished. Each listed atlas is popped from
        /// UIResLoadMgr and wrapped in a new AssetLoadDict, with true passed to SetRes for depend
        /// names and false for the rest; names never loaded or already popped are skipped.
        /// Dictionary.Add throws on a repeated key, so a name must not appear twice across both
        /// lists.
        /// </summary>
        public void InitAtlas() {
            if(_InitLoaded) {
                if(_dependAtlasNames != null) {
                    int dependAtlasNum = _dependAtlasNames.Count;
                    for(int i = 0; i < dependAtlasNum; ++i) {
                        var atlasPath = _atlasThemeParkMapBasePath + _dependAtlasNames[i];
                        var atlasObj = UIResLoadMgr.Instance.PopAtlasRes(atlasPath);
                        if(atlasObj != null) {
                            var dict = new AssetLoadDict();
                            dict.SetRes(atlasObj, _dependAtlasNames[i], null, true);
                            _atlasDict.Add(_dependAtlasNames[i], dict);
                        }
                    }
                    // Nulling the lists makes a second InitAtlas a no-op and tells SetImageSprite
                    // that no preload is left to claim.
                    _dependAtlasNames = null;
                }

                if(_undependAtlasNames != null) {
                    int undependAtlasNum = _undependAtlasNames.Count;
                    for(int i = 0; i < undependAtlasNum; ++i) {
                        var atlasPath = _atlasThemeParkMapBasePath + _undependAtlasNames[i];
                        var atlasObj = UIResLoadMgr.Instance.PopAtlasRes(atlasPath);
                        if(atlasObj != null) {
                            var dict = new AssetLoadDict();
                            dict.SetRes(atlasObj, _undependAtlasNames[i], null, false);
                            _atlasDict.Add(_undependAtlasNames[i], dict);
                        }
                    }
                    _undependAtlasNames = null;
                }
            }
        }
        /// <summary>
        /// 从 图集名，图片名 拿图片
        /// </summary>
        public Sprite GetSprite(string atlasName, string spriteName) {
            AssetLoadDict alDict = null;
            if(_atlasDict.TryGetValue(atlasName, out alDict)) {
                return alDict.GetAsset<Sprite>(spriteName);
            }
            return null;
        }

        /// <summary>
        /// 从 图集名 拿到 Material
        /// </summary>
        public UnityEngine.Material GetMat(string atlasName) {
            AssetLoadDict alDict = null;
            if(_atlasDict.TryGetValue(atlasName, out alDict)) {
                // The material lives in the same atlas under the atlas name plus _mat, so atlas
                // Common gives Common_mat.
                return alDict.GetAsset<UnityEngine.Material>(atlasName + "_mat");
            }
            return null;
        }


        #region 非图集包内带Material的图片
        /// <summary>
        /// 从图集名，图片编号 设图
        /// </summary>
        public void SetImageSprite(string atlasName, string id, Image curImg, string defaultName, string defaultId, Action loadCompleteCb = null) {
            // When the atlas is ready the result is synchronous: the sprite and material are set
            // and loadCompleteCb runs now, or, if the id is missing, only an error is logged and
            // the callback never runs.
            AssetLoadDict alDict = null;
            Sprite sprite = null;
            if(_atlasDict.TryGetValue(atlasName, out alDict)) {
                sprite = alDict.GetAsset<Sprite>(id);
                if(sprite != null) {
                    curImg.sprite = sprite;
                    SetImageMat(atlasName, curImg);
                    if(loadCompleteCb != null) loadCompleteCb();
                }
                else {
                    ZLogger.Error("{0}图集里{1}(Sprite type)不存在", atlasName, id);
                }
            }
            else {
                // Until the real atlas arrives the Image shows the default sprite, or null if the
                // default atlas is not in _atlasDict either.
                sprite = GetSprite(defaultName, defaultId);
                curImg.sprite = sprite;
                SetImageMat(defaultName, curImg);

                var cachedInfo = new ImageCachedInfo(id, curImg, loadCompleteCb);
                ImageCachedInfoList cachedInfoList = null;
                // Later requests for an atlas already loading only join its queue; AddInfo skips a
                // request equal to one already queued.
                if(_imageInfoListDict.TryGetValue(atlasName, out cachedInfoList)) {
                    cachedInfoList.AddInfo(cachedInfo);
                }
                else {

                    // Only the first request creates the AssetLoadDict and starts the load, so one
                    // atlas is never loaded twice at once.
                    AssetLoadDict newALDict = new AssetLoadDict();
                    cachedInfoList = new ImageCachedInfoList(atlasName, newALDict, cachedInfo);
                    _imageInfoListDict.Add(atlasName, cachedInfoList);

                    var needLoadUIPack = false;

                    if(_dependAtlasNames == null) {
                    }
                    else {
                        // needLoadUIPack is true only for a depend name that InitAtlas has not yet
                        // taken; removing the name from either list keeps InitAtlas from also
                        // adding it, so the atlas enters _atlasDict only once.
                        if(_dependAtlasNames.Contains(atlasName)) {
                            needLoadUIPack = true;
                            _dependAtlasNames.Remove(atlasName);
                            if(_dependAtlasNames.Count == 0) _dependAtlasNames = null;
                        }
                    }

                    if(_undependAtlasNames == null) {
                    }
                    else {
                        if(_undependAtlasNames.Contains(atlasName)) {
                            _undependAtlasNames.Remove(atlasName);
                            if(_undependAtlasNames.Count == 0) _undependAtlasNames = null;
                        }
                    }

                    // A '|' splits the name into a prefix placed before the plain base and a rest
                    // placed after it: with base Zero/UI/Atlas/, Ext|Icons gives
                    // ExtZero/UI/Atlas/Icons. Names without '|' use the mapped base, as
                    // PrepareAtlas does.
                    var pos = atlasName.IndexOf('|');
                    string atlasPath;
                    if (pos < 0)
                    {
                        atlasPath = _atlasThemeParkMapBasePath + atlasName;
                    }
                    else
                    {
                        atlasPath = atlasName.Substring(0, pos) + _atlasBasePath + atlasName.Substring(pos + 1);
                    }

                    // AtlasInfo travels with the load as its parameter so the completion can find
                    // the atlas name and check that its AssetLoadDict is the one this request
                    // created.
                    AtlasInfo atlasInfo = new AtlasInfo(atlasName, newALDict);
                    // A bundle preloaded by PrepareAtlas under the same path is taken over instead
                    // of loaded again; otherwise AssetLoadDict loads it from the path.
                    var atlasObj = UIResLoadMgr.Instance.PopAtlasRes(atlasPath);
                    if(atlasObj == null) {
                        newALDict.Load(atlasPath, OnLoadUIAtlasComplete, needLoadUIPack, atlasInfo);
                    }
                    else {
                        newALDict.SetRes(atlasObj, atlasName, OnLoadUIAtlasComplete, needLoadUIPack, atlasInfo);
                    }
                }
            }
        }

        /// <summary>
        /// The probe carries a null callback and ImageCachedInfo.Equals compares callbacks, so only
        /// a request queued without loadCompleteCb can be cancelled here; the atlas load itself
        /// keeps going.
        /// </summary>
        public void CancelSetImageSprite(string atlasName, string id, Image curImg) {
            ImageCachedInfoList cachedInfoList = null;
            if(_imageInfoListDict.TryGetValue(atlasName, out cachedInfoList)) {
                var cachedInfo = new ImageCachedInfo(id, curImg, null);
                cachedInfoList.DelInfo(cachedInfo);
            }
        }

        /// <summary>
        /// Empties each queue but keeps the entries, so pending loads still complete and register
        /// their atlas in _atlasDict with no Images to update.
        /// </summary>
        public void CancelAllSetImageSprite() {
            var iter = _imageInfoListDict.GetEnumerator();
            while(iter.MoveNext()) {
                iter.Current.Value.infos.Clear();
            }
        }

        private class AtlasInfo {
            public string atlasName;
            public Zero.TelnoLio.Game.AssetLoadDict alDict;
            public AtlasInfo(string s , Zero.TelnoLio.Game.AssetLoadDict a) {
                atlasName = s;
                alDict = a;
            }
        }

        private class ImageCachedInfo {
            public string id;
            public Image img;
            public Action loadCompleteCb;
            public ImageCachedInfo(string sId, Image iImg, Action aLoadCompleteCb = null) {
                id = sId;
                img = iImg;
                loadCompleteCb = aLoadCompleteCb;
            }
            /// <summary>
            /// Called directly by AddInfo and DelInfo; it does not override object.Equals. Images
            /// compare with Unity's == and callbacks with delegate equality, so the same Image with
            /// a different callback counts as a separate request.
            /// </summary>
            public bool Equals(ImageCachedInfo oth) {
                if(oth != null) {
                    if(id == oth.id && img == oth.img && loadCompleteCb == oth.loadCompleteCb) {
                        return true;
                    }
                }
                return false;
            }
        }

        private class ImageCachedInfoList {
            public string atalsName;
            public AssetLoadDict alDict;
            public List<ImageCachedInfo> infos;
            public ImageCachedInfoList(string an, AssetLoadDict ald, ImageCachedInfo info) {
                atalsName = an;
                alDict = ald;
                infos = new List<ImageCachedInfo>() { info };
            }

            public void AddInfo(ImageCachedInfo info) {
                var size = infos.Count;
                for(int i = 0; i < size; i++) {
                    if(infos[i].Equals(info)) {
                        return;
                    }
                }
                infos.Add(info);
            }

            /// <summary>
            /// Removes the first equal entry only; AddInfo keeps entries unique, so at most one can
            /// match.
            /// </summary>
            public void DelInfo(ImageCachedInfo info) {
                var size = infos.Count;
                for(int i = 0; i < size; i++) {
                    if(infos[i].Equals(info)) {
                        infos.RemoveAt(i);
                        break;
                    }
                }
            }
        }
   
        /// <summary>
        /// Unity's bool conversion is false for a null or destroyed material, and then the Image
        /// keeps the material it already has.
        /// </summary>
        private void SetImageMat(string atlasName, Image img) {
            var mat = GetMat(atlasName);
            if (mat)
            {
                img.material = mat;
            }
        }

        /// <summary>
        /// The pending list must exist and hold the very AssetLoadDict this load used. After
        /// Destroy, or after Destroy and a new request for the same atlas that made a new
        /// AssetLoadDict, a late completion fails that check and its AssetLoadDict is destroyed
        /// instead of registered.
        /// </summary>
        private void OnLoadUIAtlasComplete(bool result, object param) {
            var atlasInfo = param as AtlasInfo;
            ImageCachedInfoList cachedInfoList = null;
            if(_imageInfoListDict.TryGetValue(atlasInfo.atlasName, out cachedInfoList) && cachedInfoList.alDict == atlasInfo.alDict) {
                ZLogger.Assert(atlasInfo.alDict == cachedInfoList.alDict);
                ZLogger.Assert(!_atlasDict.ContainsKey(atlasInfo.atlasName));
                // Registered before the loop so materials looked up for queued Images come from
                // this atlas; Dictionary.Add throws if the name is already present.
                _atlasDict.Add(atlasInfo.atlasName, cachedInfoList.alDict);
                var total = cachedInfoList.infos.Count;
                for(int i = 0; i < total; i++) {
                    var cacheInfo = cachedInfoList.infos[i];
                    Sprite sprite = cachedInfoList.alDict.GetAsset<Sprite>(cacheInfo.id);
                    // A queued Image destroyed meanwhile compares equal to null under Unity's ==,
                    // so it is skipped with an info log and its callback does not run.
                    if(sprite != null && cacheInfo.img != null) {
                        cacheInfo.img.sprite = sprite;
                        SetImageMat(atlasInfo.atlasName, cacheInfo.img);
                        if(cacheInfo.loadCompleteCb != null) cacheInfo.loadCompleteCb();
                    }
                    else {
                        ZLogger.Info("Set Sprite error, id is {0}", cacheInfo.id);
                    }
                }
                // Removing the queue marks the atlas as loaded, so later SetImageSprite calls find
                // it in _atlasDict instead.
                _imageInfoListDict.Remove(atlasInfo.atlasName);
            }
            else {
                ZLogger.Warning("isInit({0}), {1} OnLoadUIAtlasComplete no ImageCacheInfoList, delete AssetLoadDict", _isInit, atlasInfo.atlasName);
                atlasInfo.alDict.Destroy();
            }
        }
        #endregion

        /// <summary>
        /// Drops every pending request first, so loads still in flight fail the check in
        /// OnLoadUIAtlasComplete and are destroyed there; then destroys every registered atlas and
        /// clears both init flags so PrepareAtlas runs again.
        /// </summary>
        public void Destroy() {
            CancelAllSetImageSprite();
            _imageInfoListDict.Clear();
            var iter = _atlasDict.GetEnumerator();
            while(iter.MoveNext()) {
                iter.Current.Value.Destroy();
            }
            _atlasDict.Clear();
            _isInit = false;
            _InitLoaded = false;
        }
    }
}
