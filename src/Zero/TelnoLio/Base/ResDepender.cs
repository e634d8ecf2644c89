/*
 * Stores a map from each path to the paths it depends on, plus a set of every path that appears as
 * a dependency of anything. SetDependInfo must be called before the queries return data; until
 * then GetResDepList returns null and IsDependedRes returns false.
 */
using System.Collections.Generic;

namespace Zero.TelnoLio.Base
{
    /*资源依赖关系*/
    public class ResDepender
    {
        Dictionary<string, List<string>> _resDepInfo = null;
        HashSet<string> _resDependSet = null;

        public ResDepender()
        {

        }

        public void SetDependInfo(Dictionary<string, List<string>> info)
        {
            // The caller's dictionary is kept by reference, not copied. The set is rebuilt only
            // here, so later edits to the lists are not reflected in it.
            _resDepInfo = info;
            _resDependSet = new HashSet<string>();
            var vi = _resDepInfo.GetEnumerator();
            while (vi.MoveNext())
            {
                List<string> deps = vi.Current.Value;
                int cnt = deps.Count;
                for (int idx = 0; idx < cnt; ++idx)
                {
                    _resDependSet.Add(deps[idx]);
                }
            }
        }

        /// <summary>
        /// Returns the stored list itself, or null for a path with no entry.
        /// </summary>
        public List<string> GetResDepList(string resPath)
        {
            if (_resDepInfo != null)
            {
                List<string> ret = null;
                _resDepInfo.TryGetValue(resPath, out ret);
                return ret;
            }
            return null;
        }

        /// <summary>
        /// True when some resource lists this path among its dependencies.
        /// </summary>
        public bool IsDependedRes(string resPath)
        {
            if (_resDependSet != null)
                return _resDependSet.Contains(resPath);
            return false;
        }
    }

}
