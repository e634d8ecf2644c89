/*
 * Loads several paths one after another with a single reused loader. Each completion stores the
 * asset at the current index, reports it with its path, and starts the next path. After the last
 * path, the array of all assets goes to the multi-load callback.
 */
using UnityEngine;

namespace Zero.TelnoLio.Base
{
    public class ResMultiLoadSeq
    {
        private string[] _resPaths;
        private int _curLoadIdx = 0;

        //回调
        private ResManager.SimMultiLoadFinished _simMultiLoadFinished;
        private ResManager.SimLoadWithParamFinished _simSingleLoadFinished;

        //资源加载
        private BasicResLoad _curLoad;

        //已加载资源
        private Object[] _assets;

        public ResMultiLoadSeq(string[] resPaths,
            ResManager.SimMultiLoadFinished simOnMultiLoaded,
            ResManager.SimLoadWithParamFinished simOnSingleLoaded = null)
        {
            ZLogger.Assert(resPaths != null && resPaths.Length > 0);
            _resPaths = resPaths;
            _simMultiLoadFinished = simOnMultiLoaded;
            _simSingleLoadFinished = simOnSingleLoaded;

            _curLoad = ResLoadConfig.GetResLoad();

            _assets = new Object[_resPaths.Length];
        }

        /// <summary>
        /// Restarts from the first path; assets from an earlier run stay in the array until
        /// overwritten.
        /// </summary>
        public void BeginLoad()
        {
            _curLoadIdx = 0;
            _curLoad.BeginLoad(_resPaths[_curLoadIdx], OnSeqLoad);
        }

        private void OnSeqLoad(Object asset)
        {
            _assets[_curLoadIdx] = asset;

            if (_simSingleLoadFinished != null)
            {
                _simSingleLoadFinished(asset, _resPaths[_curLoadIdx]);
            }

            _curLoadIdx++;

            if (_curLoadIdx < _resPaths.Length)
            {
                _curLoad.BeginLoad(_resPaths[_curLoadIdx], OnSeqLoad);
            }
            else
            {
                if (_simMultiLoadFinished != null)
                {
                    _simMultiLoadFinished(_assets);
                }
            }
        }
    }
}
