/*
 * Static entry points for asset memory: one asks Unity to unload every asset nothing references
 * any more, the other hands cache-check timing and batch limits straight to ResCachePool.
 */
using UnityEngine;
using Zero.TelnoLio.Base;


namespace Zero.TelnoLio.Game
{
    public static class ResCtrl
    {
        #region   资源的使用和释放
        public static void UnloadUnusedAssets()
        {
            Resources.UnloadUnusedAssets();
        }

        public static void SetCacheUpdateParam(float checkTime, int checkDelMaxNum, float checkStepTime, int checkStepNum, float clearTime)
        {
            ResCachePool.SetUpdateParam( checkTime,  checkDelMaxNum,  checkStepTime,  checkStepNum, clearTime);
        }

        #endregion


    }

}
