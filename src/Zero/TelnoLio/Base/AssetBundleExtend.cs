// The game's asset bundle extension: the bundle's main asset.
using UnityEngine;

namespace Zero.TelnoLio.Base
{
    public static class AssetBundleExtend
    {
        /// <summary>
        /// The asset of that name; with an empty name the bundle's first asset.
        /// </summary>
        public static Object GetMainAsset(this AssetBundle ab, string mainAssetName)
        {
            if (!string.IsNullOrEmpty(mainAssetName))
                return ab.LoadAsset(mainAssetName);
            Object[] assets = ab.LoadAllAssets();
            return assets.Length > 0 ? assets[0] : null;
        }
    }
}
