/*
 * A singleton that serves byte data for PB modules the same way LuaFileManager serves Lua scripts.
 * Init loads the PB list into an AssetLoadDict. If an asset exists under PBDEFileKey, every lookup
 * is switched to XOR decoding. Each requested key is remembered for bulk unloading. GetPBBytes
 * returns null until the load callback has run, or when the key is not in the list.
 */
using System.Collections.Generic;
using Zero.TelnoLio.Utils;
using Zero.TelnoLio.Base;
using UnityEngine;

namespace Zero.TelnoLio.Game
{
    public class PBFileManager
    {
        AssetLoadDict.LoadHandle _onLoaded = null;
        bool _isNeedDE = false;
        List<string> _usedPBs = new List<string>();
        AssetLoadDict _PBBytesDict = new AssetLoadDict();

        private static readonly PBFileManager _instance = new PBFileManager();

        public static PBFileManager Instance
        {
            get { return PBFileManager._instance; }
        }
        
        private PBFileManager()
        {
        }

        public Coroutine Init(AssetLoadDict.LoadHandle onLoaded)
        {
            _onLoaded = onLoaded;
            return _PBBytesDict.Load(GameCommPaths.PBListFileResPath, onLoadedInner);
        }

        void onLoadedInner(bool result, object param)
        {
            TextAsset listTxt = _PBBytesDict.GetAsset<TextAsset>(GameCommPaths.PBDEFileKey);
            if (listTxt != null)
            {
                _usedPBs.Add(GameCommPaths.PBDEFileKey);
                _isNeedDE = true;
            }

            if (_onLoaded != null)
            {
                _onLoaded(result, param);
            }
            _onLoaded = null;
        }

        public byte[] GetPBBytes(string pbModule)
        {
            string key = pbModule;
            // The key is recorded before the lookup, so missing keys and repeats are added too.
            // DestroyAsset later ignores keys it no longer holds.
            _usedPBs.Add(key);

            var asset = _PBBytesDict.GetAsset<TextAsset>(key);
            if (asset != null)
            { 
                if (!_isNeedDE)
                    return asset.bytes;

                // Uses the same fixed XOR key as the Lua files.
                return XorCode.XorCodeFunc(asset.bytes, 8932479);
                
            }
            return null;
        }
        public void RemovePBBytes(string pbModule)
        {
            string key = pbModule;
            _PBBytesDict.DestroyAsset(key);
        }

        /// <summary>
        /// Unloads everything requested since the last clear, including the marker asset. After
        /// that, those keys return null.
        /// </summary>
        public void RemoveUsedPBBytes()
        {
            int cnt = _usedPBs.Count;
            for (int i = 0; i < cnt; i++)
            {
                _PBBytesDict.DestroyAsset(_usedPBs[i]);
            }
            _usedPBs.Clear();
        }

        public void RemoveAllPBBytes()
        {
            _PBBytesDict.Destroy();
            _usedPBs.Clear();
        }
    }
}
