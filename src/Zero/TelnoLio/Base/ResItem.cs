/*
 * Tracks one loaded resource with a reference count, a last-request time and the items it depends
 * on, and turns a raw loaded object into a typed content holder. ResSet picks a BaseContent
 * subclass from the requested content type and passes the object to it. The content reports back
 * through ContentSetFinished, which forwards the ResSetParam to the caller and nulls its resItem
 * on failure. AddRef, ReleaseRef, RequestUse and UpdateRequestTime recurse through every
 * dependency, while the Self variants touch only this item. Destroy releases the dependency
 * references and destroys the content.
 */
namespace Zero.TelnoLio.Base
{
    /// <summary>
    /// 资源设置的参数
    /// </summary>
    public class ResSetParam
    {
        public ResItem resItem;
        public string resPath;
        public RIContentType ricType;
        /// <summary>
        /// Read here only for the error log on an unknown content type.
        /// </summary>
        public bool isUpRICTypeLoad;

        public ResSetParam(ResItem ri, string rp, RIContentType rict, bool up)
        {
            resItem = ri;
            resPath = rp;
            ricType = rict;
            isUpRICTypeLoad = up;
        }
    }

    /// <summary>
    /// 资源数据的复合体
    /// </summary>
    public class ResItem
    {
        private BaseContent _content = null;

        /// <summary>
        /// Counts direct users as well as items that list this one as a dependency.
        /// </summary>
        private int _refCount = 0;
        public int refCount
        {
            get { return _refCount;}
        }
        private float _requestTime = 0;
        public float requestTime
        {
            get { return _requestTime;}
        }

        /// <summary>
        /// Each entry gains a reference in SetDependedResItems and loses one in Destroy.
        /// </summary>
        private ResItem[] _dependedResItems = null;

        public void SetDependedResItems(ResItem[] dependedResItems)
        {
            _dependedResItems = dependedResItems;

            if(_dependedResItems != null)
            {
                for(int i=0, icnt = _dependedResItems.Length; i<icnt;++i)
                {
                    // AddRef recurses, so for a chain A→B→C, setting B as A's dependency adds one
                    // count to both B and C.
                    _dependedResItems[i].AddRef();
                }
            }
        }

        /// <summary>
        /// Counts a use and stamps the request time on this item and, recursively, on each
        /// dependency.
        /// </summary>
        public void RequestUse()
        {
            _refCount++;
            _requestTime = TimeHelper.curRealtime;

            if(_dependedResItems != null)
            {
                for(int i=0, icnt = _dependedResItems.Length; i<icnt;++i)
                {
                    _dependedResItems[i].RequestUse();
                }
            }
        }

        /// <summary>
        /// 正常AddRef加引用计数
        /// </summary>
        public void AddRef()
        {
            // 加引用计数
            _refCount++;

            if(_dependedResItems != null)
            {
                for(int i=0, icnt = _dependedResItems.Length; i<icnt;++i)
                {
                    // Shared dependencies are visited once per path. If A depends on B and C, and
                    // B also depends on C, one AddRef on A adds two counts to C.
                    _dependedResItems[i].AddRef();
                }
            }
        }

        /// <summary>
        /// 正常ReleaseRef减引用计数
        /// </summary>
        public void ReleaseRef()
        {
            // 减引用计数
            _refCount--;

            if(_dependedResItems != null)
            {
                for(int i=0, icnt = _dependedResItems.Length; i<icnt;++i)
                {
                    // Mirrors AddRef exactly, so each ReleaseRef must pair with an earlier AddRef
                    // or RequestUse, or counts drift through the whole dependency tree.
                    _dependedResItems[i].ReleaseRef();
                }
            }
        }

        /// <summary>
        /// 只加本身AddRef（与依赖无关）
        /// </summary>
        public void AddRefSelf()
        {
            // Leaves dependency counts unchanged, so it must be matched with ReleaseRefSelf rather
            // than with ReleaseRef.
            _refCount++;
        }
        
        /// <summary>
        /// 只减本身引用计数（与依赖无关）
        /// </summary>
        public void ReleaseRefSelf()
        {
            _refCount--;
        }

        /// <summary>
        /// Refreshes the timestamp through the dependency tree without changing any count.
        /// </summary>
        public void UpdateRequestTime()
        {
            _requestTime = TimeHelper.curRealtime;

            if(_dependedResItems != null)
            {
                for(int i=0, icnt = _dependedResItems.Length; i<icnt;++i)
                {
                    _dependedResItems[i].UpdateRequestTime();
                }
            }
        }

        ResSetParam _rsParam = null;
        /// <summary>
        /// Held only between ResSet and ContentSetFinished; both are cleared once the callback has
        /// run.
        /// </summary>
        ResSetFinished _onResSetted = null;   // for: OnResSetted

        #region AB相关

        public BaseContent content
        {
            get{return _content;}
        }

        /// <summary>
        /// 取基础资源，一般仅为UnityEngine.Object;
        /// 当为AB方式时，是AB对象，LoadAss则为AB下的主资源对象
        /// </summary>
        public UnityEngine.Object basicRes
        {
            get
            {
                // No content exists before ResSet creates one, after an unknown content type, or
                // after Destroy.
                if(_content != null)
                {
                    return _content.GetBasicRes();
                }
                return null;
            }
        }

        /// <summary>
        /// 获取内容对象（main asset，或object本体）
        /// </summary>
        public UnityEngine.Object res
        {
            get
            {
                if(_content != null)
                {
                    return _content.GetObj();
                }
                return null;
            }
        }

        #endregion

        public RIContentType GetContentType()
        {
            if(_content != null)
            {
                return _content.contentType;
            }
            // Returned before any content exists and after Destroy.
            return RIContentType.RICT_UNDEFINE;
        }

        /// <summary>
        /// 资源设置
        /// </summary>
        public void ResSet(UnityEngine.Object obj, ResSetParam rsParam, ResSetFinished onResSetted)
        {
            // The previous content is stopped through UpdateStop and dropped here; its Destroy is
            // not called.
            if(_content != null)
            {
                _content.UpdateStop();
                _content = null;
            }
            _rsParam = rsParam;
            _onResSetted = onResSetted;

            #region 新建content

            // Each known type maps to exactly one BaseContent subclass; anything else leaves
            // _content null, which is handled below.
            switch(_rsParam.ricType)
            {
            case RIContentType.RICT_RESOBJ:
                {
                    _content = new ResObjContent();
                }
                break;
            case RIContentType.RICT_AB:
                {
                    _content = new ABContent();
                }
                break;
            case RIContentType.RICT_AB_RESOBJ:
                {
                    _content = new ABResObjContent();
                }
                break;
            case RIContentType.RICT_AB_ASYNC_RESOBJ:
                {
                    _content = new ABAsyncResObjContent();
                }
                break;
            case RIContentType.RICT_AB_RESOBJLIST:
                {
                    _content = new ABResObjsContent();
                }
                break;
            default:
                {
                    ZLogger.Error("ResSet({0}) ricType({1}, {2}) Error", _rsParam.resPath, _rsParam.ricType, _rsParam.isUpRICTypeLoad);
                }
                break;
            }

            #endregion

            if (_content != null)
            {
                // ContentSetFinished may run inside this call for synchronous contents, or later
                // from a coroutine for the async content.
                _content.BasicResSet(_rsParam.resPath, obj, ContentSetFinished);
            }
            else
            {
                ZLogger.Error("{0} _content is null, delete load resource", rsParam.resPath);

                // The object that could not be wrapped is freed here: bundles with Unload(true),
                // other assets with Resources.UnloadAsset. GameObjects and Components are left
                // alone.
                if (obj is UnityEngine.AssetBundle)
                {
                    (obj as UnityEngine.AssetBundle).Unload(true);
                }
                else if (!(obj is UnityEngine.GameObject) && !(obj is UnityEngine.Component))
                {
                    UnityEngine.Resources.UnloadAsset(obj);
                }
                // Reports failure synchronously, so the caller receives the param with resItem
                // nulled.
                ContentSetFinished(false);
            }
        }

        void ContentSetFinished(bool setResult)
        {
            if (setResult == false)
            {
                // A null resItem in the returned param is how the caller learns that the set
                // failed.
                _rsParam.resItem = null;
            }

            ZLogger.Assert(_onResSetted != null);
            _onResSetted(_rsParam);

            // Cleared so that the finished param and callback are not kept past this set.
            _rsParam = null;
            _onResSetted = null;
        }

        public virtual void Destroy()
        {
            // Releases the references taken in SetDependedResItems, recursing into their own
            // dependencies.
            if(_dependedResItems != null)
            {
                for(int i=0, icnt = _dependedResItems.Length; i<icnt;++i)
                {
                    _dependedResItems[i].ReleaseRef();
                }
            }

            if(_content != null)
            {
                // The content's Destroy unloads or destroys the underlying object according to its
                // type.
                _content.Destroy();
                _content = null;
            }
        }
    }
}
