/*
 * Holds a loaded AssetBundle itself as the resource and reports success at once, since no asset
 * has to be extracted. Destroy unloads it with true, which also destroys every asset loaded from
 * it.
 */
namespace Zero.TelnoLio.Base
{
    /// <summary>
    /// AB本体类型
    /// </summary>
    public class ABContent : BaseContent
    {
        protected UnityEngine.AssetBundle _ab = null;

        public ABContent()
        {
            _basicRes = null;
            _contentType = RIContentType.RICT_AB;
            _ab = null;
        }

        public override void BasicResSet(string resPath, UnityEngine.Object basicRes, BasicResSetFinished brsCallback)
        {
            base.BasicResSet(resPath, basicRes, brsCallback);

            _ab = _basicRes as UnityEngine.AssetBundle;
            ZLogger.Assert(_ab != null);

            _brsCallback(true);     // AB本体仅表示资源数据的有效性结果，可以直接返回成功结果
        }

        public override void Destroy()
        {
            if(_ab != null)
            {
                _ab.Unload(true);
                _ab = null;
            }
            _basicRes = null;
        }
    }
}
