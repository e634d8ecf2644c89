/*
 * Carries one load request through the system: path, loader type, content type, cache flag,
 * priority, and the caller's callback and opaque param. LoadResult is what that callback receives.
 * The two factories preset the common AB and UI combinations.
 */
using UnityEngine;

namespace Zero.TelnoLio.Base
{
    public class LoadParam
    {
        public string resPath;

        public BaseResLoadType brType;
        public bool isDirectLoad;
        public bool isNeedCache;
        public RIContentType ricType;

        public ResManager.LoadFinished onLoaded;
        public object param;
        public LoadPriority loadPrior;

        /// <summary>
        /// The defaults match what ResManager.LoadRes passes: the AB cache loader,
        /// RICT_AB_ASYNC_RESOBJ, no direct load and caching on.
        /// </summary>
        public LoadParam(string rp, ResManager.LoadFinished f, object p = null, LoadPriority pr = LoadPriority.Normal,
            BaseResLoadType brt = BaseResLoadType.BRLT_ABCacheLoad, 
            RIContentType rict = RIContentType.RICT_AB_ASYNC_RESOBJ,
            bool directLoad = false, bool needCache = true
            )
        {
            resPath = rp;
            brType = brt;
            isDirectLoad = directLoad;
            isNeedCache = needCache;
            ricType = rict;
            onLoaded = f;
            param = p;
            loadPrior = pr;
        }

        /// <summary>
        /// Shallow copy: the callback delegate and the param object are shared with the source.
        /// </summary>
        public LoadParam(LoadParam oth)
        {
            resPath = oth.resPath;
            brType = oth.brType;
            isDirectLoad = oth.isDirectLoad;
            isNeedCache = oth.isNeedCache;
            ricType = oth.ricType;
            onLoaded = oth.onLoaded;
            param = oth.param;
            loadPrior = oth.loadPrior;
        }

        /// <summary>
        /// Differs from the constructor defaults only in using RICT_AB as the content type.
        /// </summary>
        public static LoadParam ABLoadParam(string rp,
            ResManager.LoadFinished f, object p = null)
        {
            LoadParam ret = new LoadParam(rp, f, p);
            ret.brType = BaseResLoadType.BRLT_ABCacheLoad;
            ret.ricType = RIContentType.RICT_AB;
            ret.loadPrior = LoadPriority.Normal;
            ret.isNeedCache = true;
            return ret;
        }

        /// <summary>
        /// Differs from the constructor defaults only in High priority.
        /// </summary>
        public static LoadParam UINormalLoadParam(string rp,
            ResManager.LoadFinished f, object p = null)
        {
            LoadParam ret = new LoadParam(rp, f, p);
            ret.brType = BaseResLoadType.BRLT_ABCacheLoad;
            ret.ricType = RIContentType.RICT_AB_ASYNC_RESOBJ;
            ret.loadPrior = LoadPriority.High;
            ret.isNeedCache = true;
            return ret;
        }
    }

    /// <summary>
    /// item is null when the load failed. param is the request's own LoadParam.param, not the
    /// LoadParam itself.
    /// </summary>
    public class LoadResult
    {
        public ResItem item;
        public object param;

        public LoadResult(ResItem ri, object p = null)
        {
            item = ri;
            param = p;
        }
    }


}
