/*
 * Base loader that runs a coroutine for a resource path and hands the loaded object to one of two
 * callback shapes, plain or with an extra parameter. Subclasses override DoLoadInner to do the
 * work and finish by calling CallOnLoadedDelegate, which picks the callback type at run time. The
 * parameter lives on the instance, so it belongs to the most recent parameterised BeginLoad.
 */
using System.Collections;

namespace Zero.TelnoLio.Base
{
    /// <summary>
    /// 基础资源请求器
    /// </summary>
    public class BasicResLoad
    {
        protected BaseResLoadType _curBRLType = BaseResLoadType.BRLT_Undefined;
        public BaseResLoadType curBRLType
        {
            get{return _curBRLType;}
        }

        protected object _param = null;

        public BasicResLoad()
        {

        }

        public virtual UnityEngine.Coroutine BeginLoad(string resPath, ResManager.SimLoadFinished onLoaded)
        {
            ZLogger.Assert(!string.IsNullOrEmpty(resPath));

            return CoroutineHelper.Instance.StartCoroutine(ResManagerConfig.coroutineName, DoLoad(resPath, onLoaded));
        }

        public virtual UnityEngine.Coroutine BeginLoad(string resPath, ResManager.SimLoadWithParamFinished onLoadedWithParam, object param)
        {
            // Stored before the coroutine starts; a later parameterised call on the same loader
            // replaces it for any load still running.
            _param = param;

            ZLogger.Assert(!string.IsNullOrEmpty(resPath));

            return CoroutineHelper.Instance.StartCoroutine(ResManagerConfig.coroutineName, DoLoad(resPath, onLoadedWithParam));
        }

        protected IEnumerator DoLoad(string resPath, ResManager.SimLoadFinished onLoaded)
        {
            // Returns the subclass iterator directly, passing the delegate untyped so that
            // CallOnLoadedDelegate resolves its shape.
            return DoLoadInner(resPath, onLoaded);
        }

        protected IEnumerator DoLoad(string resPath, ResManager.SimLoadWithParamFinished onLoadedWithParams)
        {
            return DoLoadInner(resPath, onLoadedWithParams);
        }

        protected void CallOnLoadedDelegate(UnityEngine.Object asset, System.Delegate onLoadedDelegate)
        {                
            // Any delegate that is not a SimLoadFinished is treated as the parameterised kind and
            // receives _param.
            if(onLoadedDelegate is ResManager.SimLoadFinished)
            {
                ResManager.SimLoadFinished finished = onLoadedDelegate as ResManager.SimLoadFinished;
                finished(asset);
            }
            else
            {
                ZLogger.Assert(onLoadedDelegate is ResManager.SimLoadWithParamFinished);

                ResManager.SimLoadWithParamFinished finished = onLoadedDelegate as ResManager.SimLoadWithParamFinished;
                finished(asset, _param);
            }
        }
        
        /// <summary>
        /// The default waits one frame and never invokes the callback, so each real loader has to
        /// override it.
        /// </summary>
        protected virtual IEnumerator DoLoadInner(string resPath, System.Delegate onLoadedDelegate)
        {
            yield return null;
        }
    }
}
