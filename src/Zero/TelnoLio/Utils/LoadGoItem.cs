/*
 * Loads one resource through ResManager and, by default, instantiates it as a GameObject.
 * StartLoad requests the path with OK as the callback. OK records the result and calls either the
 * fail callback or _OK, which subclasses override to use the resource differently. Dispose undoes
 * this in order: it cancels a pending request, destroys the instance, releases the resource
 * reference once, then clears the callbacks.
 */
using System;
using Zero.TelnoLio.Base;
using UnityEngine;

namespace Zero.TelnoLio.Utils
{
    /// <summary>
    /// 用来加载单个go对象的类
    /// </summary>
    public class LoadGoItem
    {
        /// <summary>
        /// 表示是否被释放了。
        /// </summary>
        protected bool _isDispose;
        /// <summary>
        /// 路径地址
        /// </summary>
        protected string _path;
        /// <summary>
        /// 资源项
        /// </summary>
        protected ResItem _item;
        /// <summary>
        /// 表示是否在加载中
        /// </summary>
        protected bool _loading;
        /// <summary>
        /// ok的时候会赋值为true
        /// </summary>
        protected bool _ok;
        /// <summary>
        /// 创建成功的回调
        /// </summary>
        protected Action<UnityEngine.Object> _success;
        /// <summary>
        /// 失败的回调
        /// </summary>
        Action _fail;
        /// <summary>
        /// 取消的回调
        /// </summary>
        Action _cancel;
        /// <summary>
        /// Copy made from the resource by _OK and destroyed in Destroy. A subclass that leaves it
        /// null owns no instance.
        /// </summary>
        protected UnityEngine.Object _go;
        /// <summary>
        /// 创建一个加载对象
        /// </summary>
        /// <param name="path">路径</param>
        /// <param name="successCallback">加载成功的回调</param>
        /// <param name="failCallBack">失败的回调</param>
        /// <param name="cancelCallback">取消的回调</param>
        public LoadGoItem(string path, Action<UnityEngine.Object> successCallback, Action failCallBack = null, Action cancelCallback = null)
        {
            _success = successCallback;
            _fail = failCallBack;
            _cancel = cancelCallback;
            _ok = false;
            _loading = false;
            _path = path;
            _item = null;
            _isDispose = false;
        }

        /// <summary>
        /// 得到资源
        /// </summary>
        /// <returns></returns>
        public UnityEngine.Object GetRes()
        {
            // Valid only after a successful load. Before that, _item is null and this call throws.
            return _item.res;
        }

        /// <summary>
        /// 开始加载go
        /// </summary>
        public void StartLoad()
        {
            // Ignored once disposed or while a request is pending, so one item has at most one
            // outstanding request.
            if (_isDispose) return;
            if (_loading) return;
            _loading = true;

            _startLoad();
        }

        /// <summary>
        /// 开始加载go对象
        /// </summary>
        protected virtual void _startLoad()
        {
            // Requests the load at normal priority, passing no progress callback.
            ResManager.Instance.LoadRes(_path, OK, null, LoadPriority.Normal);
        }

        /// <summary>
        /// 加载成功的时候回调这个方法
        /// </summary>
        /// <param name="lr">加载成功的时候的资源对象</param>
        protected void OK(LoadResult lr)
        {
            _loading = false;
            // A null item means the load failed. _ok stays false, so Destroy later releases
            // nothing.
            if (lr.item == null)
            {
                _ok = false;
                if (_fail != null)
                {
                    _fail();
                }
            }
            else
            {
                _ok = true;
                _item = lr.item;
                _OK();
            }
        }

        protected virtual void _OK()
        {
            // The instance is cast to GameObject, and the success callback receives it.
            _go = GameObject.Instantiate(_item.res) as GameObject;
            if (_success != null)
            {
                _success(_go as GameObject);
            }
        }

        /// <summary>
        /// 取消加载
        /// </summary>
        protected void Cancel()
        {
            // Only a pending request can be cancelled. The same OK delegate is passed so
            // ResManager can match the request made in _startLoad.
            if (!_loading) return;
            _loading = false;
            ResManager.Instance.CancelLoadRes(_path, OK);
            if (_cancel != null)
            {
                _cancel();
            }
        }

        /// <summary>
        /// 销毁掉加载项
        /// </summary>
        private void Destroy()
        {
            // Runs only after a successful load. Clearing _ok first ensures the reference is
            // released at most once.
            if (!_ok) return;
            _ok = false;
            if (_go != null)
                GameObject.Destroy(_go);
            ZLogger.Assert(_item != null);
            this._item.ReleaseRef();
        }

        /// <summary>
        /// 销毁该资源
        /// </summary>
        public virtual void Dispose()
        {
            // Repeat calls return at once. Cancel runs before Destroy so a pending load is stopped
            // first. Clearing the callbacks drops the references to caller code.
            if (_isDispose) return;
            Cancel();
            Destroy();
            _isDispose = true;
            _success = null;
            _fail = null;
            _cancel = null;
        }
    }
}
