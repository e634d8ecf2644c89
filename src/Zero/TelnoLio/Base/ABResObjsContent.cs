/*
 * Loads every asset in a given AssetBundle at once and exposes the first of them as the resource
 * object. The bundle is dropped with Unload(false) right away unless another resource depends on
 * it. Destroy destroys each loaded asset before unloading any bundle still held.
 */
namespace Zero.TelnoLio.Base
{
    /// <summary>
    /// 所有资源首对象的类型（LoadAss方式载入）
    /// </summary>
    public class ABResObjsContent : BaseContent
    {
        protected UnityEngine.AssetBundle _ab = null;
        protected UnityEngine.Object[] _objs = null;

        public ABResObjsContent()
        {
            _basicRes = null;
            _ab = null;
            _objs = null;
            _contentType = RIContentType.RICT_AB_RESOBJLIST;
        }

        public override void BasicResSet(string resPath, UnityEngine.Object basicRes, BasicResSetFinished brsCallback)
        {
            base.BasicResSet(resPath, basicRes, brsCallback);

            _ab = _basicRes as UnityEngine.AssetBundle;
            ZLogger.Assert(_ab != null);

            // GetObj returns element 0 of this array, so its order decides which asset callers
            // see.
            _objs = _ab.LoadAllAssets();
            ZLogger.Assert(_objs != null);

            // 检查是否可以提前卸载
            if(!ResManager.Instance.resDepender.IsDependedRes(resPath))
            {
                _ab.Unload(false);  // 不用的时候就卸载掉，不影响asset
                _ab = null;
            }

            _brsCallback(true);
        }

        public override UnityEngine.Object GetObj()
        {
            // Only the first loaded asset is exposed; the rest are kept so that Destroy can
            // release them.
            return _objs[0];
        }

        public override void Destroy()
        {
            for(int i=0, icnt = _objs.Length; i<icnt;++i)
            {
                // 这步一定要在AB卸载之前做
                UnityEngine.Object obj = _objs[i];
                DestroyUObj(obj);

                // Clearing each slot drops the array's reference to the destroyed object.
                _objs[i] = null;
            }
            
            if (_ab != null)
            {
                _ab.Unload(true);
                _ab = null;
            }
            _objs = null;
            
            _basicRes = null;
        }
    }
}
