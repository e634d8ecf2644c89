/*
 * Wraps an AssetBundle handed in by a loader and loads its main asset asynchronously, on a
 * coroutine that BasicResSet starts. Success is reported through the callback once the asset
 * arrives. _curCoroutine is non-null only while that load is pending, and Destroy uses it to
 * choose between stopping the load and destroying the finished asset. After the callback, the
 * bundle is unloaded with Unload(false), which keeps loaded assets, unless another resource
 * depends on it.
 */
using System.Collections;

namespace Zero.TelnoLio.Base
{
    /// <summary>
    /// 主资源首对象 异步加载后的类型
    /// </summary>
    public class ABAsyncResObjContent : BaseContent
    {
        protected UnityEngine.AssetBundle _ab = null;
        protected UnityEngine.Object _mainAsset = null;
        /// <summary>
        /// Set by BasicResSet and cleared as soon as the async request completes, so a non-null
        /// value means a load is still in flight.
        /// </summary>
        UnityEngine.Coroutine _curCoroutine = null;

        public ABAsyncResObjContent()
        {
            _basicRes = null;
            _ab = null;
            _mainAsset = null;
            _curCoroutine = null;
            _contentType = RIContentType.RICT_AB_ASYNC_RESOBJ;
        }

        public override void BasicResSet(string resPath, UnityEngine.Object basicRes, BasicResSetFinished brsCallback)
        {
            base.BasicResSet(resPath, basicRes, brsCallback);
            _ab = _basicRes as UnityEngine.AssetBundle;
            ZLogger.Assert(_ab != null);

            // The result is not ready when this returns: the callback fires later from
            // ABLoadAsync, or never if Destroy stops the coroutine first.
            _curCoroutine = CoroutineHelper.Instance.StartCoroutine(ResManagerConfig.coroutineName, ABLoadAsync(resPath));
        }

        public override UnityEngine.Object GetObj()
        {
            return _mainAsset;
        }

        public override void Destroy()
        {
            // While the load is pending _mainAsset is still null, so only the coroutine is stopped
            // and the callback is never invoked.
            if(_curCoroutine == null)
            {
                DestroyUObj(_mainAsset);
            }
            else
            {
                CoroutineHelper.Instance.StopCoroutine(ResManagerConfig.coroutineName, _curCoroutine);
                _curCoroutine = null;
            }

            if (_ab != null)
            {
                _ab.Unload(true);
                _ab = null;
            }
            _mainAsset = null;

            _basicRes = null;
        }

        IEnumerator ABLoadAsync(string resPath)
        {
            string mainAssetName = ResManager.Instance.resVersion.GetMainAssetName(resPath);
            var request = _ab.LoadAssetAsync(mainAssetName, typeof(UnityEngine.Object));
            yield return request;

            // Cleared before the callback, so any Destroy from this point on takes the branch that
            // destroys the finished asset.
            _curCoroutine = null;
            _mainAsset = request.asset;
            if (_mainAsset != null)
            {
                _brsCallback(true);
            }
            else
            {
                ZLogger.Warning("{0}-{1} ABLoadAsync failed, direct use AB mainAsset", resPath, mainAssetName);

                // Fallback when the named asset is not found: the main asset is taken through
                // AssetBundleExtend instead, and the callback reports whether that produced
                // anything.
                _mainAsset = AssetBundleExtend.GetMainAsset(_ab, "");
                _brsCallback(_mainAsset != null);
            }

            // Runs after the callback. Unload(false) frees the bundle data but keeps _mainAsset,
            // while bundles that others depend on stay loaded.
            if(!ResManager.Instance.resDepender.IsDependedRes(resPath))
            {
                if(_ab!=null)
                {
                    _ab.Unload(false);
                    _ab = null;
                }
            }
        }
    }
}
