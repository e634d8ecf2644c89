/*
 * Binds a transform and a callback to a pooled DuckResult. The distance from this transform to the
 * one passed in serves as the length. When loading completes, the result is combined and its
 * object, or null on a crash, is passed to the callback.
 */
using UnityEngine;

namespace Zero.TelnoLio.Game
{
    public class SmallDuck : ILen, ILoad
    {
        private Transform _tr;
        private System.Action<Object> _callback;
        private DuckResult _duckResult;

        public SmallDuck()
        {
        }

        public SmallDuck SetInfo(Transform tr, System.Action<Object> callback, int resType = DuckDefine.ResType_Normal)
        {
            _tr = tr;
            _callback = callback;
            _duckResult = DuckLoadMgr.Instance.GenDuckResult(this, this, resType);
            return this;
        }

        public void ReadyToWork(int index)
        {
            _duckResult.ReadyToWork(index);
        }

        public float GetLen(Transform tr)
        {
            if (_tr == null) return 0;
            return Vector3.Distance(_tr.position, tr.position);
        }

        public void OK()
        {
            _duckResult.Combine();
            _callback(_duckResult.ob);
        }

        public void Crash(string log = "")
        {
            _callback(null);
        }

        public void Dispose()
        {
            _duckResult.Dispose();
        }

        /// <summary>
        /// Returns the result to its pool and this object to DuckLoadMgr's pool; SetInfo is needed
        /// before reuse.
        /// </summary>
        public void Del()
        {
            _duckResult.Del();
            _callback = null;
            _duckResult = null;
            DuckLoadMgr.Instance.RecycleSmallDuck(this);
        }
    }
}
