/*
 * Takes a loaded AssetBundle, synchronously loads its main asset by the name from the version
 * table, and reports success at once. If no other resource depends on the bundle, it is unloaded
 * immediately with Unload(false), which keeps the asset; otherwise the bundle is held until
 * Destroy.
 */
namespace Zero.TelnoLio.Base
{
    /// <summary>
    /// 主资源首对象的类型（LoadAss方式载入）
    /// </summary>
    public class ABResObjContent : BaseContent
    {
        protected UnityEngine.AssetBundle _ab = null;
        protected UnityEngine.Object _mainAsset = null;

        public ABResObjContent()
        {
            _basicRes = null;
            _ab = null;
            _mainAsset = null;
            _contentType = RIContentType.RICT_AB_RESOBJ;
        }

        public override void BasicResSet(string resPath, UnityEngine.Object basicRes, BasicResSetFinished brsCallback)
        {
            base.BasicResSet(resPath, basicRes, brsCallback);

            _ab = _basicRes as UnityEngine.AssetBundle;
            ZLogger.Assert(_ab != null);
            
            
            string mainAssetName = ResManager.Instance.resVersion.GetMainAssetName(resPath);
            _mainAsset = AssetBundleExtend.GetMainAsset(_ab, mainAssetName);
            ZLogger.Assert(_mainAsset != null);

            // 检查是否可以提前卸载
            if(!ResManager.Instance.resDepender.IsDependedRes(resPath))
            {
                // Reached only for bundles nothing depends on. Depended-on bundles stay loaded so
                // that dependent bundles can still resolve references into them.
                _ab.Unload(false);  // 不用的时候就卸载掉，不影响asset
                _ab = null;
            }

            _brsCallback(true);
        }

        public override UnityEngine.Object GetObj()
        {
            return _mainAsset;
        }

        public override void Destroy()
        {
            DestroyUObj(_mainAsset);        // 这步一定要在AB卸载之前做
            
            // Non-null only for a depended-on bundle. Unload(true) also destroys anything else
            // still loaded from it.
            if(_ab != null)
            {
                _ab.Unload(true);
                _ab = null;
            }
            _mainAsset = null;
            _basicRes = null;
        }
    }
}
