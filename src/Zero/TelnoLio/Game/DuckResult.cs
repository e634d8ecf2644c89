/*
 * Holds one requester's current loaded object and swaps it, in two phases, for the resource at
 * another index. ReadyToWork asks DuckLoadMgr for a pending item while the current item stays
 * live. Once the pending item is done, ILoad.OK is raised, and Combine then releases the old item
 * and adopts the pending item's objects. Index 0 means no resource: it completes at once, and
 * Combine clears the current object. Instances are pooled: SetInfo reinitialises one, and Del
 * hands it back to DuckLoadMgr.
 */
using UnityEngine;
using Zero.TelnoLio.Base;

namespace Zero.TelnoLio.Game
{
    public class DuckResult
    {
        private ILen _iLen;
        private ILoad _iLoad;

        private object _param;
        private int _resType;

        private DuckItem _duckItem;
        private DuckItem _newDuckItem;
        private Object _ob;
        private Object _res_ob;
        private int _index;
        /// <summary>
        /// _loading stays false until ReadyToWork ends, so an OK call during it only sets _done.
        /// _load marks a pending change for Combine, and _done marks the pending side as finished.
        /// </summary>
        private bool _loading = false;
        private bool _load = false;
        private bool _done = false;

        public DuckResult()
        {
        }

        /// <summary>
        /// Returns this, so a pooled instance can be set up in one expression.
        /// </summary>
        public DuckResult SetInfo(ILen iLen, ILoad iLoad, int resType = DuckDefine.ResType_Normal, object param = null)
        {
            _iLen = iLen;
            _iLoad = iLoad;
            _param = param;
            _resType = resType;

            _duckItem = null;
            _newDuckItem = null;
            _index = 0;
            _loading = false;
            _load = false;
            _done = false;
            _ob = null;
            return this;
        }

        public object param
        {
            get
            {
                return _param;
            }
        }

        public int resType
        {
            get
            {
                return _resType;
            }
        }

        public Object ob
        {
            get
            {
                return _ob;
            }
        }

        public Object res_ob
        {
            get
            {
                return _res_ob;
            }
        }

        /// <summary>
        /// Both of these read through the current item, so they need a Combine with a nonzero index
        /// first.
        /// </summary>
        public DuckMat duckMat
        {
            get
            {
                return _duckItem.duckMat;
            }
        }

        public string using_path
        {
            get
            {
                return _duckItem.path;
            }
        }

        public int index
        {
            get
            {
                return _index;
            }
        }

        public bool load
        {
            get
            {
                return _load;
            }
        }

        public bool done
        {
            get
            {
                return _done;
            }
        }

        public float GetLen(Transform tr)
        {
            return _iLen.GetLen(tr);
        }

        /// <summary>
        /// With the same index, no new request is made: a pending item keeps its done state, and
        /// with nothing pending the request completes at once. With a new index, the previous
        /// pending item is disposed; index 0 then completes at once, and any other index starts a
        /// new item loading. _Done at the end reports a completion that has already happened.
        /// </summary>
        public void ReadyToWork(int index)
        {
            _loading = false;
            _load = (index != _index);
            _done = false;
            _index = index;
            if (_load)
            {
                if (_newDuckItem != null) _newDuckItem.Dispose();

                if (index == 0)
                {
                    _newDuckItem = null;
                    _done = true;
                }
                else
                {
                    _newDuckItem = DuckLoadMgr.Instance.ReadyToWork(index, this);
                    _newDuckItem.StartLoad();
                }
            }
            else
            {
                if (_newDuckItem != null)
                {
                    _load = true;
                    _done = _newDuckItem.done;
                }
                else
                {
                    //没东西
                    _done = true;
                }
            }
            _loading = true;
            _Done();
        }

        /// <summary>
        /// Called when the pending item finishes. A null object is logged and reported through
        /// ILoad.Crash, and OK still follows through _Done once ReadyToWork has ended.
        /// </summary>
        public void OK()
        {
            _done = true;
            if (_newDuckItem.ob == null)
            {
                ZLogger.Error("load {0} crash", _newDuckItem.path);
                _iLoad.Crash();
            }
            _Done();
        }

        private void _Done()
        {
            if (_loading == false) return;
            if (_done) _iLoad.OK();
        }

        /// <summary>
        /// Acts only once per ReadyToWork that has a pending change. Clearing _loading blocks a
        /// second call and keeps any later OK from reaching ILoad.OK.
        /// </summary>
        public void Combine()
        {
            if (_load == false) return;
            if (_loading == false) return;

            _loading = false;
            if (_duckItem != null)
            {
                _duckItem.Dispose();
            }
            if (_index != 0)
            {
                _duckItem = _newDuckItem;
                _newDuckItem = null;
                _ob = _duckItem.ob;
                _res_ob = _duckItem.res_ob;
            }
            else
            {
                _duckItem = null;
                _ob = null;
                _res_ob = null;
            }
        }

        /// <summary>
        /// Releases both items but keeps the ILen and ILoad bindings for reuse. Setting _index to 0
        /// makes any nonzero index count as a change.
        /// </summary>
        public void Dispose()
        {
            _ob = null;
            _res_ob = null;
            if (_duckItem != null)
            {
                _duckItem.Dispose();
                _duckItem = null;
            }
            if (_newDuckItem != null)
            {
                _newDuckItem.Dispose();
                _newDuckItem = null;
            }
            _loading = false;
            _index = 0;
        }

        /// <summary>
        /// Like Dispose, but also drops the bindings and returns this object to DuckLoadMgr's pool,
        /// so SetInfo is needed before it is used again.
        /// </summary>
        public void Del()
        {
            _iLen = null;
            _iLoad = null;

            _ob = null;
            _res_ob = null;
            if (_duckItem != null)
            {
                _duckItem.Dispose();
                _duckItem = null;
            }

            if (_newDuckItem != null)
            {
                _newDuckItem.Dispose();
                _newDuckItem = null;
            }

            _index = 0;

            DuckLoadMgr.Instance.RecycleDuckResult(this);
        }
    }
}
