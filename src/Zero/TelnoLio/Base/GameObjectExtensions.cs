/*
 * Recursive helpers that walk a GameObject's whole transform hierarchy, including the root itself.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Zero.TelnoLio.Base
{
    /// <summary>
    /// 用于GameObject对象的拓展方法库
    /// </summary>
    public static class GameObjectExtensions
    {
        /// <summary>
        /// 递归设定 GameObject 所有子物体(含自己)的 Layer.
        /// </summary>
        /// <param name="go">根物体(父)</param>
        /// <param name="layer">将设定的Layer ID</param>
        public static void SetLayerRecursively(this GameObject go, int layer)
        {
            // The walk is depth-first, so children are handled before their parent. The layer is
            // assigned only when it differs from the current one.
            for (int i = 0; i < go.transform.childCount; i++)
            {
                SetLayerRecursively(go.transform.GetChild(i).gameObject, layer);
            }
            if (layer != go.layer)
                go.layer = layer;
        }

        /// <summary>
        /// 搜索指定根下带有指定组件的GameObject.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="root"></param>
        /// <param name="resultList"></param>
        public static void CollectGameObjectsHasComponent<T>(this GameObject root, List<GameObject> resultList) where T : Component
        {
            // Matches are appended to the caller's list without clearing it, descendants first and
            // the root last.
            for (int i = 0; i < root.transform.childCount; i++)
            {
                CollectGameObjectsHasComponent<T>(root.transform.GetChild(i).gameObject, resultList);
            }
            if (null != root.GetComponent<T>())
                resultList.Add(root);
        }
    }
}
