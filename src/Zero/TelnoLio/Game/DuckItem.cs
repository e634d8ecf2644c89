/*
 * Pooled handle linking one DuckResult request to a shared DuckRes. StartLoad asks the resource to
 * load for this item, and the resource reports back through OK, which marks the item done and
 * notifies the DuckResult. Dispose hands the item back to the resource and then to the DuckLoadMgr
 * pool.
 */
using UnityEngine;
using System;

namespace Zero.TelnoLio.Game
{
    /// <summary>
    /// DuckRes一次加载事件封装
    /// </summary>
    public class DuckItem
    {
        private DuckRes _res;
        private DuckResult _dr;
        private bool _done;
        private UnityEngine.Object _ob;

        public DuckItem() { }

        public DuckItem SetInfo(DuckRes res, DuckResult dr)
        {
            // Items are reused from the pool, so the previous load's state is cleared here.
            _done = false;
            _ob = null;

            _res = res;
            _dr = dr;
            return this;
        }

        public bool done { get { return _done; } }
        public UnityEngine.Object ob { get { return _ob; } }
        public UnityEngine.Object res_ob { get { return _res.res_ob; } }
        public string path { get { return _res.path; } }
        public DuckMat duckMat { get { return _res.duckMat; } }
        public float GetLen(Transform tr) { return DuckDefine.loadDis - _dr.GetLen(tr); }

        public void StartLoad() { _res.StartLoad(this); }
        public void OK(UnityEngine.Object ob)
        {
            _done = true;
            _ob = ob;
            _dr.OK();
        }
        public void Dispose()
        {
            // After this the item sits in the pool and can be handed out again by DuckLoadMgr, so
            // callers must drop their reference.
            _res.Dispose(this);
            _ob = null;
            _res = null;
            _dr = null;
            DuckLoadMgr.Instance.RecycleDuckItem(this);
        }
    }
}
