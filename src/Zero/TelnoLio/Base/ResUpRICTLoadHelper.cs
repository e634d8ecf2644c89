/*
 * A lazily created single instance keeps a cached item alive while a load that upgrades its
 * content type runs. AddUpRICTLoadTask takes one reference per path and ignores repeat calls for a
 * path already held. EndUpRICTLoadTask releases that reference and forgets the path; ending an
 * unknown path does nothing.
 */
using System.Collections.Generic;
using Zero.TelnoLio.Base;

namespace Zero.TelnoLio.Base
{
    public class ResUpRICTLoadHelper
    {
        private static ResUpRICTLoadHelper _instance;
        public static ResUpRICTLoadHelper Instance()
        {
            if (_instance != null)
                return _instance;
            _instance = new ResUpRICTLoadHelper();
            return _instance;
        }

        private Dictionary<string, ResItem> upRICTLoadData;

        private ResUpRICTLoadHelper()
        {
            upRICTLoadData = new Dictionary<string, ResItem>();
        }

        public void AddUpRICTLoadTask(string resPath, ResItem curRI)
        {
            if (upRICTLoadData.ContainsKey(resPath) == false)
            {
                curRI.AddRef();
                upRICTLoadData.Add(resPath, curRI);
            }
        }
        public void EndUpRICTLoadTask(string resPath)
        {
            ResItem tmpItem;
            if (upRICTLoadData.TryGetValue(resPath, out tmpItem))
            {
                tmpItem.ReleaseRef();
                upRICTLoadData.Remove(resPath);
            }
        }
    }
}
