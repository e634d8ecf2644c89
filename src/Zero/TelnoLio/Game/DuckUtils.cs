/*
 * Recursive helpers over Transform hierarchies. They set a layer on a whole subtree, search
 * depth-first for an Animator, a body renderer or a named transform, log when a child's name
 * contains "(Clone)", and dump the tree as text with each node's component types.
 */
using System.Text;
using UnityEngine;
using Zero.TelnoLio.Base;

namespace Zero.TelnoLio.Game
{
    public static class DuckUtils
    {
        public static void ApplyLayer(Transform tr, int layer)
        {
            tr.gameObject.layer = layer;
            for (int i = tr.childCount - 1; i >= 0; i--)
            {
                ApplyLayer(tr.GetChild(i), layer);
            }
        }

        /// <summary>
        /// Pre-order search: the node's own Animator wins, then children in index order; the first
        /// one found is returned, and anim stays null if none is found.
        /// </summary>
        private static bool _FindAnim(Transform tr, out Animator anim)
        {
            anim = tr.GetComponent<Animator>();
            if (anim != null) return true;
            for (int i = 0, count = tr.childCount; i < count; i++)
            {
                if (_FindAnim(tr.GetChild(i), out anim)) return true;
            }
            return false;
        }

        public static Animator FindAnim(this Transform tr)
        {
            Animator anim;
            _FindAnim(tr, out anim);
            return anim;
        }

        /// <summary>
        /// Matches only a node named DuckDefine.BodyName that has a Renderer, trying children in
        /// index order.
        /// </summary>
        private static bool _FindRender(Transform tr, out Renderer render)
        {
            render = null;
            if (tr.name.Equals(DuckDefine.BodyName) && tr.GetComponent<Renderer>() != null)
            {
                render = tr.GetComponent<Renderer>();
                return true;
            }
            for (int i = 0, count = tr.childCount; i < count; i++)
            {
                if (_FindRender(tr.GetChild(i), out render)) return true;
            }
            return false;
        }

        /// <summary>
        /// The root's own Renderer is returned first whatever the root is called; only after that
        /// is a body-named descendant looked for.
        /// </summary>
        public static Renderer FindRender(this Transform tr)
        {
            Renderer render = tr.GetComponent<Renderer>();
            if (render != null) return render;
            if (_FindRender(tr, out render)) return render;
            return null;
        }

        /// <summary>
        /// The root is checked first, then children from last to first, so among same-named
        /// siblings the last one wins.
        /// </summary>
        private static bool _FindTr(Transform root, string name, out Transform tr)
        {
            tr = null;
            if (root.name.Equals(name))
            {
                tr = root;
                return true;
            }
            for (int i = root.childCount - 1; i >= 0; i--)
            {
                if (_FindTr(root.GetChild(i), name, out tr)) return true;
            }
            return false;
        }

        public static Transform FindTr(Transform root, string name)
        {
            Transform tr;
            if (_FindTr(root, name, out tr)) return tr;
            return null;
        }

        /// <summary>
        /// Logs once for each child whose name contains "(Clone)" and does not go below that child;
        /// the root's own name is not checked.
        /// </summary>
        public static void CheckIt(Transform tr, string say)
        {
            for (int i = 0, count = tr.childCount; i < count; i++)
            {
                if (tr.GetChild(i).name.Contains("(Clone)")) ZLogger.Error("有毒 {0}", say);
                else CheckIt(tr.GetChild(i), say);
            }
        }

        public static string Detail(Transform tr)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(tr.name).Append(":\n");
            _Detail(tr, 0, sb);
            return sb.ToString();
        }

        /// <summary>
        /// index is the depth, indented two spaces per level. Each line holds the node name and
        /// each component type in brackets, as in "Body
        /// [UnityEngine.Transform][UnityEngine.MeshRenderer]".
        /// </summary>
        private static void _Detail(Transform tr, int index, StringBuilder sb)
        {
            for (int i = 0; i < index; i++) sb.Append("  ");
            sb.Append(tr.name).Append(" ");
            Component[] cs = tr.GetComponents<Component>();
            for (int i = 0, count = cs.Length; i < count; i++) sb.Append("[").Append(cs[i].GetType()).Append("]");
            sb.Append("\n");
            for (int i = 0, count = tr.childCount; i < count; i++)
            {
                _Detail(tr.GetChild(i), index + 1, sb);
            }
        }
    }
}
