// The maker's shared coroutine runner: one lasting object whose coroutines every caller shares.
using System.Collections;
using UnityEngine;

namespace Zero.Plugins.Singletons
{
    public class BaseCoroutineHelper : MonoBehaviour
    {
        private static BaseCoroutineHelper _instance;

        /// <summary>
        /// Made on first use, on its own object that survives scene loads.
        /// </summary>
        public static BaseCoroutineHelper Instance
        {
            get
            {
                if (_instance == null)
                {
                    GameObject go = new GameObject("BaseCoroutineHelper");
                    DontDestroyOnLoad(go);
                    _instance = go.AddComponent<BaseCoroutineHelper>();
                }
                return _instance;
            }
        }

        /// <summary>
        /// The group only names the caller (e.g. "ResManager"); declared so that such calls do not bind
        /// to StartCoroutine(string methodName, object value).
        /// </summary>
        public Coroutine StartCoroutine(string group, IEnumerator routine)
        {
            return StartCoroutine(routine);
        }

        public void StopCoroutine(string group, Coroutine routine)
        {
            StopCoroutine(routine);
        }
    }
}
