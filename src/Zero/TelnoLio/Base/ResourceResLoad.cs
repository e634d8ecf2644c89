using System.Collections;
using UnityEngine;
using System;
using Zero.TelnoLio.Base;
using Object = UnityEngine.Object;

namespace Zero.TelnoLio.Base
{
    /// <summary>
    /// 从 resources 来读取资源
    /// </summary>
    public class ResourceResLoad : BasicResLoad
    {

        public ResourceResLoad()
        {
            _curBRLType = BaseResLoadType.BRLT_ResourceLoad;
        }

        protected override IEnumerator DoLoadInner(string resPath, Delegate onLoadedDelegate)
        {
            // Resources.LoadAsync takes a Resources-relative path without extension (not the WWW
            // URL of GetRealPath); a null asset is still handed on to the callback.
            string realPath = ResManagerConfig.basePath + resPath;
            ResourceRequest request = Resources.LoadAsync(realPath);
            yield return request;
            Object obj = request.asset;
            CallOnLoadedDelegate(obj, onLoadedDelegate);
        }
    }
}
