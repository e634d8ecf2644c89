/*
 * Loads several paths at once, each through its own loader from ResLoadConfig, and collects the
 * assets by position in the path array. Every completion reports its single asset with the path.
 * The multi-load callback fires once, when the completion count reaches the number of paths.
 */
using UnityEngine;

namespace Zero.TelnoLio.Base
{
    public class ResMultiLoadCon
    {
        private string[] _resPaths;
        private int _curLoadTotalNum = 0;
        private int _curLoadNum = 0;

        //回调
        private ResManager.SimMultiLoadFinished _simMultiLoadFinished;
        private ResManager.SimLoadWithParamFinished _simSingleLoadFinished;

        //资源加载
        private BasicResLoad[] _curLoads;

        //已加载资源
        private Object[] _assets;

        public ResMultiLoadCon(string[] resPaths,
            ResManager.SimMultiLoadFinished simOnMultiLoaded,
            ResManager.SimLoadWithParamFinished simOnSingleLoaded = null)
        {
            ZLogger.Assert(resPaths != null && resPaths.Length > 0);
            _resPaths = resPaths;
            _curLoadTotalNum = resPaths.Length;
            _simMultiLoadFinished = simOnMultiLoaded;
            _simSingleLoadFinished = simOnSingleLoaded;

            _curLoads = new BasicResLoad[_curLoadTotalNum];

            _assets = new Object[_resPaths.Length];
        }
        public void BeginLoad()
        {
            //清零
            _curLoadNum = 0;

            for (int i = 0; i < _curLoadTotalNum; i++)
            {
                _curLoads[i] = ResLoadConfig.GetResLoad();
                // The index travels as the load parameter, so OnConLoad stores each asset in its
                // path's slot whatever the completion order.
                _curLoads[i].BeginLoad(_resPaths[i], OnConLoad, i);
            }
        }

        private void OnConLoad(Object asset, object param)
        {
            int curIdx = System.Convert.ToInt32(param);

            ZLogger.Assert(curIdx >= 0 && curIdx < _curLoadTotalNum);

            _assets[curIdx] = asset;

            if (_simSingleLoadFinished != null)
            {
                _simSingleLoadFinished(asset, _resPaths[curIdx]);
            }

            // The count grows for any asset value, null included, so the multi callback fires once
            // every load has reported.
            _curLoadNum++;

            if (_curLoadNum == _curLoadTotalNum)
            {
                if (_simMultiLoadFinished != null)
                {
                    _simMultiLoadFinished(_assets);
                }
            }
        }

    }
}
