/*
 * Records which lightmap each renderer under a scene root uses and writes that data back onto a
 * matching hierarchy later. SaveData fills three parallel serialized arrays, keyed by a
 * sibling-index path relative to the root. Init turns the arrays into a path lookup, and
 * RestoreSettings walks the target hierarchy, rebuilding the same paths to assign each renderer's
 * index and scale-offset. SaveData_2 and DFS form a separate pass that marks, by instance ID,
 * which transforms have a Renderer somewhere in their subtree.
 */
using System.Collections.Generic;
using UnityEngine;
using Zero.TelnoLio.Base;

namespace Zero.TelnoLio.Game
{
    [CreateAssetMenu(fileName = "LightMap",menuName ="Data/LightMapRenderInfo")]
    public class LightMapRenderInfo: ScriptableObject
    {
        /// <summary>
        /// Captured when saving and written back to the global LightmapSettings on restore.
        /// </summary>
        [SerializeField]
        private LightmapsMode Mode= LightmapsMode.NonDirectional;

        /// <summary>
        /// Entry count of the parallel arrays id, _relativePath and scale_offset; index i in each
        /// describes the same renderer.
        /// </summary>
        [SerializeField]
        private int length;
        [SerializeField]
        private int[] id;
        [SerializeField]
        private string[] _relativePath;
        [SerializeField]
        private Vector4[] scale_offset;
        
        /// <summary>
        /// Set by SaveData even when no renderer was recorded; Init and RestoreSettings only warn
        /// while it is false.
        /// </summary>
        [SerializeField]
        [Tooltip("NoThing")]
        bool _hasData = false;
        /// <summary>
        /// Not serialized, so Init must rebuild it from the arrays after the asset loads.
        /// </summary>
        [HideInInspector]
        private Dictionary<string, RenderInfo> info;

        /// <summary>
        /// Maps an instance ID to whether that transform or a descendant has a Renderer; filled by
        /// DFS in init mode.
        /// </summary>
        [HideInInspector]
        private Dictionary<int, bool> isSaveTarget;


        public bool SaveData(GameObject sceneRoot)
        {
           var renderInfo= sceneRoot.GetComponentsInChildren<MeshRenderer>();
            _hasData = true;
            Mode = LightmapSettings.lightmapsMode;
            List<int> idList = new List<int>();
            List<Vector4> list = new List<Vector4>();
            List<string> relativePathList = new List<string>();
            string rootPath = GetFullPath(sceneRoot.transform);
            foreach (var r in renderInfo)
            {
                // An index of -1 means the renderer uses no lightmap, so it is not recorded.
                if (r.lightmapIndex == -1)
                    continue;
                Vector4 scale = r.lightmapScaleOffset;
                idList.Add(r.lightmapIndex);
                list.Add(r.lightmapScaleOffset);
                // Stripping the root's path leaves a relative one: root "/3" and renderer "/3/1/0"
                // give "/1/0", the same form DFS_RestoreSettings builds when it starts from "".
                relativePathList.Add(GetFullPath(r.transform).Substring(rootPath.Length));

            }
            length = idList.Count;
            id = idList.ToArray();
            scale_offset = list.ToArray();
            _relativePath = relativePathList.ToArray();

            return length > 0;
        }

        /// <summary>
        /// Must run before DFS, which refuses to work until this table exists.
        /// </summary>
        public bool SaveData_2(GameObject sceneRoot)
        {
            Mode = LightmapSettings.lightmapsMode;
            isSaveTarget = new Dictionary<int, bool>();
            return true;
        }

        /// <summary>
        /// With isInit true, fills the table in post-order: a node is true when it has a Renderer
        /// or any child is true. With isInit false, it returns false for unmarked or unknown nodes
        /// and otherwise descends into the children. Running the init pass twice on one tree
        /// without SaveData_2 in between makes Dictionary.Add throw on the repeated IDs.
        /// </summary>
        public bool DFS(Transform root, bool isInit = false)
        {
            if (isSaveTarget == null)
            {
                ZLogger.Error("isSaveTarget 没有被初始化！！！");
                return false;
            }

            if (root == null)
                return false;

            var rd = root.GetComponent<Renderer>();
            bool result = rd != null;
           
            if (!isInit)
            {
                // In this mode result becomes the stored flag, so the Renderer check above matters
                // only during init.
                bool getResult = isSaveTarget.TryGetValue(root.GetInstanceID(), out result);
                if (!getResult)
                {
                    ZLogger.Error("没有找到对应数据!!!");
                    return false;
                }
                if (result == false)
                    return false;
            }

           foreach (Transform c in root)
            {
                // Every child is visited in the same mode, so in init mode each gets an entry in
                // isSaveTarget.
                result = DFS(c, isInit) || result;
            }

            // Added after the children so the flag covers the whole subtree.
            if (isInit)
                isSaveTarget.Add(root.GetInstanceID(), result);
            return result;
        }




        public void Init()
        {
            if (_hasData == false)
            {
                ZLogger.Warning("当前加载的LightMapRenderInfo没有被初始化！");
                return;
            }

            info = new Dictionary<string, RenderInfo>();
            for (int i = 0; i < length; i++)
            {
                if (info.ContainsKey(_relativePath[i]))
                {
                    ZLogger.Error("Hase the Same Key:{0}", _relativePath[i]);
                }
                info.Add(_relativePath[i], new RenderInfo(id[i], scale_offset[i]));
            }
        }

        /// <summary>
        /// Rebuilds the lookup and restores the global mode, then applies the data to tr's
        /// descendants; tr itself is never looked up.
        /// </summary>
        public void RestoreSettings(Transform tr)
        {
            if (_hasData == false)
            {
                ZLogger.Warning("当前加载的LightMapRenderInfo没有被初始化！");
                return;
            }

            Init();
            LightmapSettings.lightmapsMode = Mode;
            DFS_RestoreSettings(tr, "");
        }


        private void DFS_RestoreSettings(Transform parent, string parentPath)
        {
            if (parent == null)
                return;
            var it = parent.GetEnumerator();
            while (it.MoveNext())
            {
                Transform child = (Transform)it.Current;
                Renderer r = child.gameObject.GetComponent<Renderer>();
                // Appends "/" and the sibling index to the parent's path, matching what SaveData
                // stored; renderers with no saved entry keep their settings.
                string s = parentPath+'/' + child.GetSiblingIndex();
                if (r != null)
                {

                    if (info.TryGetValue(s, out RenderInfo re))
                    {
                        r.lightmapIndex = re.id;
                        r.lightmapScaleOffset = re.scale_offset;
                    }

                }
                DFS_RestoreSettings(child, s);
            }
        }

        	/// <summary>
        	/// Builds "/i/j/..." from sibling indices, from the top of the hierarchy down; a
        	/// transform with no parent and a null input both give "".
        	/// </summary>
        	public string GetFullPath(Transform tr)
		{
			if (tr == null)
				return "";
			System.Text.StringBuilder builder = new System.Text.StringBuilder();
			InitStringBuilder(tr, builder);
			return builder.ToString();
		}
		private void InitStringBuilder(Transform tr, System.Text.StringBuilder sb)
		{
			if (tr == null || sb == null)
				return;

			// The topmost transform adds no segment, and ancestors are appended first so segments
			// read from root to leaf.
			if (tr.parent != null)
			{
				InitStringBuilder(tr.parent, sb);
				sb.Append('/');
				sb.Append(tr.GetSiblingIndex());
			}

		}

    }
}
