namespace Zero.TelnoLio.Base
{
    /// <summary>
    /// 资源自身即为对象的类型
    /// Prefab...
    /// </summary>
    public class ResObjContent : BaseContent
    {
        public ResObjContent()
        {
            _basicRes = null;
            _contentType = RIContentType.RICT_RESOBJ;
        }

        public override void BasicResSet(string resPath, UnityEngine.Object basicRes, BasicResSetFinished brsCallback)
        {
            base.BasicResSet(resPath, basicRes, brsCallback);

            _brsCallback(true);
        }

        public override void Destroy()
        {
            // Destroy can run twice; the second call returns here.
            if (_basicRes == null)
                return;

            // 使用GameObject.Destroy释放会出现：
            // MissingReferenceException: The object of type 'UIButton' has been destroyed but you are still trying to access it.
            // Your script should either check if it is null or you should not destroy the object.
            // 所以main assets中的object（包括prefab）无法释放，GameObject和Component按特例排除
            UnityEngine.GameObject go = _basicRes as UnityEngine.GameObject;
            // GameObjects and Components (prefabs) are skipped because unloading them breaks live
            // references; only other asset types are unloaded.
            if(go == null)
            {
                UnityEngine.Component com = _basicRes as UnityEngine.Component;
                if(com == null)
                {
                    UnloadUObj(_basicRes);
                }
            }

            _basicRes = null;
        }
    }
}
