/*
 * Loads bundles of named assets and serves Lua script bytes from them. AssetLoadDict asks
 * ResManager for a bundle and reads the AssetList component on the bundle's main GameObject. It
 * indexes every listed object by name, then reports success or failure through a LoadHandle
 * callback. LuaFileManager is a singleton that fills one such dictionary from the Lua list path in
 * Init, and GetLuaBytes returns null until that load has completed. Keys handed out are remembered
 * so they can be unloaded later in bulk.
 */
using System;
using System.Collections.Generic;
using Zero.TelnoLio.Utils;
using Zero.TelnoLio.Base;
using UnityEngine;

namespace Zero.TelnoLio.Game
{
    public class AssetLoadDict
    {
        /// <summary>
        /// result is true when the bundle's main asset was loaded. param is the value passed to
        /// Load or SetRes, handed back unchanged.
        /// </summary>
        public delegate void LoadHandle(bool result, object param);
        private string _assetListFilePath = "";
        private LoadHandle _onLoadHandle = null;
        /// <summary>
        /// When true, the bundle stays loaded after indexing, and Destroy later unloads it together
        /// with its objects. When false, the bundle is unloaded right after indexing.
        /// </summary>
        private bool _needDependKeep = false;

        private Dictionary<string, UnityEngine.Object> _assetDict = new Dictionary<string, UnityEngine.Object>();
        private AssetBundle _ab = null;

        object _param;

        public Coroutine Load(string assetListFilePath, LoadHandle onLoadHandle, bool needDependKeep = false, object param = null)
        {
            // Any earlier contents and any kept bundle are released first, so one dictionary holds
            // a single list at a time.
            Destroy();

            _assetListFilePath = assetListFilePath;
            _onLoadHandle = onLoadHandle;
            _needDependKeep = needDependKeep;
            _param = param;
            // The returned coroutine can be yielded on. The callback receives the main asset and
            // the bundle.
            return ResManager.Instance.SimLoadAB(assetListFilePath, OnAssetListLoaded);
        }

        /// <summary>
        /// Indexes an already loaded bundle synchronously. Unlike Load, it does not clear earlier
        /// entries, so keys with the same name are overwritten and other keys remain.
        /// </summary>
        public void SetRes(UnityEngine.Object asset, string assetName="", LoadHandle onLoadHandle = null, bool needDependKeep = false, object param = null)
        {
            _needDependKeep = needDependKeep;
            _onLoadHandle = onLoadHandle;
            _param = param;

            var ab = asset as AssetBundle;
            var main = ab.GetMainAsset(assetName);
            OnAssetListLoaded(main, ab);
        }

        public UnityEngine.Object GetAsset(string key)
        {
            UnityEngine.Object re = null;

            _assetDict.TryGetValue(key, out re);
            return re;
        }

        /// <summary>
        /// Returns null both when the key is missing and when the stored object is not of type T.
        /// </summary>
        public T GetAsset<T>(string key) where T : class
        {
            T re = null;
            UnityEngine.Object obj = null;
            if (_assetDict.TryGetValue(key, out obj))
            {
                re = obj as T;
            } 
            return re;
        }

        /// <summary>
        /// Unloads one asset through Resources.UnloadAsset and drops its key. A missing key does
        /// nothing, so a second call for the same key has no effect.
        /// </summary>
        public void DestroyAsset(string key)
        {
            UnityEngine.Object obj = null;
            if (_assetDict.TryGetValue(key, out obj))
            {
                Resources.UnloadAsset(obj);
                _assetDict.Remove(key);
            }
        }

        /// <summary>
        /// Unloads every indexed asset, then unloads any kept bundle with Unload(true), which also
        /// destroys objects loaded from it. Afterwards, lookups return null until the next load.
        /// </summary>
        public void Destroy()
        {
            foreach (var i in _assetDict)
            {
                Resources.UnloadAsset(i.Value);
            }

            _assetDict.Clear();

            if (_ab != null)
            {
                _ab.Unload(true);
                _ab = null;

                _needDependKeep = false;
            }
        }

        /// <summary>
        /// Indexes a loaded list prefab the same way as OnAssetListLoaded, but with no bundle
        /// handling, and it leaves _param set.
        /// </summary>
        void OnResListLoaded(UnityEngine.Object asset)
        {
            bool result = false;
            if (asset != null)
            {
                result = true;
                var go = asset as GameObject;
                UnityEngine.Object[] objs = go.GetComponent<Plugins.Components.AssetList>().list;

                for (int i = 0; i < objs.Length; i++)
                {
                    UnityEngine.Object obj = objs[i];
                    if (obj != null)
                    {
                        _assetDict[obj.name] = obj;
                    }
                    else
                    {
                        ZLogger.Error("{0} AssetList idx:{1} is null!", _assetListFilePath, i);
                    }
                }
            }

            if (_onLoadHandle != null)
            {
                _onLoadHandle(result, _param);
            }

            _assetListFilePath = "";
            _onLoadHandle = null;
        }

        void OnAssetListLoaded(UnityEngine.Object asset, AssetBundle ab)
        {
            bool result = false;
            _ab = ab;

            // Unload(false) frees the bundle's file data, while objects already loaded from it,
            // including those indexed below, stay valid.
            if (_ab != null && !_needDependKeep )
            {
                _ab.Unload(false);
                _ab = null;
            }

            if (asset != null)
            {
                result = true;
                // The main asset must be a GameObject carrying an AssetList. Entries are keyed by
                // object name, so a later entry with a duplicate name replaces an earlier one.
                // Null slots are logged with their index and skipped.
                var go = asset as GameObject;
                var objs = go.GetComponent<Plugins.Components.AssetList>().list;

                for (int i = 0; i < objs.Length; i++)
                {
                    var obj = objs[i];
                    if (obj != null)
                    {
                        _assetDict[obj.name] = obj;
                    }
                    else
                    {
                        ZLogger.Error("{0} AssetList idx:{1} is null!", _assetListFilePath, i);
                    }
                }
            }

            if (_onLoadHandle != null)
            {
                _onLoadHandle(result, _param);
            }

            // State is cleared after the callback so the dictionary is ready for another Load. The
            // indexed assets and any kept bundle remain.
            _assetListFilePath = "";
            _onLoadHandle = null;
            _param = null;
        }
    }
    public class LuaFileManager
    {
        AssetLoadDict.LoadHandle _onLoaded = null;
        bool _isNeedDE = false;

        List<string> _usedLuas = new List<string>();
        AssetLoadDict _luaBytesDict = new AssetLoadDict();

        /// <summary>
        /// Created once when the class is first used; the private constructor keeps it the only
        /// instance.
        /// </summary>
        private static readonly LuaFileManager _instance = new LuaFileManager();

        public static LuaFileManager Instance
        {
            get { return LuaFileManager._instance; }
        }

        private LuaFileManager()
        {
            
        }

        public Coroutine Init(AssetLoadDict.LoadHandle onLoaded)
        {
            _onLoaded = onLoaded;
            return _luaBytesDict.Load(GameCommPaths.LuaListFileResPath, onLoadedInner);
        }

        /// <summary>
        /// If the list contains an asset under LuaDEFileKey, every later lookup is XOR-decoded. The
        /// marker is also recorded as used, so RemoveUsedLuaBytes unloads it.
        /// </summary>
        void onLoadedInner(bool result, object param)
        {
            TextAsset listTxt = _luaBytesDict.GetAsset<TextAsset>(GameCommPaths.LuaDEFileKey);
            if (listTxt != null)
            {
                _usedLuas.Add(GameCommPaths.LuaDEFileKey);
                _isNeedDE = true;
            }

            if (_onLoaded != null)
            {
                // param is null here because Init passes none to Load.
                _onLoaded(result, param);
            }
            _onLoaded = null;
        }

        public byte[] GetLuaBytes(string luaModule)
        {
            string key = luaModule;
            // The key is recorded even when no asset is found, and the same module can be recorded
            // several times. DestroyAsset ignores the repeats.
            _usedLuas.Add(key);

            var asset = _luaBytesDict.GetAsset<TextAsset>(key);
            if (asset != null)
            {
                if (!_isNeedDE)
                    return asset.bytes;

                // Decoding uses XorCode.XorCodeFunc with a fixed key, the same for every module.
                return XorCode.XorCodeFunc(asset.bytes, 8932479);

            }
            // Null means the module is not indexed: it was never listed, is not yet loaded, or has
            // already been removed.
            return null;
        }
        public void RemoveLuaBytes(string luaModule)
        {
            string key = luaModule;
            _luaBytesDict.DestroyAsset(key);
        }

        /// <summary>
        /// Unloads every module requested since the last clear, plus the marker asset. Later
        /// requests for them return null until Init loads the list again.
        /// </summary>
        public void RemoveUsedLuaBytes()
        {
            int cnt = _usedLuas.Count;
            for (int i = 0; i < cnt; i++)
            {
                _luaBytesDict.DestroyAsset(_usedLuas[i]);
            }

            _usedLuas.Clear();
        }

        /// <summary>
        /// Clears the whole dictionary, including modules that were never requested.
        /// </summary>
        public void RemoveAllLuaBytes()
        {
            _luaBytesDict.Destroy();

            _usedLuas.Clear();
        }
    }
}
