// Stand-in for Unity's UnityEngine.LayerMask: Unity's built-in layer names; SetLayerName names the others.
namespace UnityEngine
{
    public partial struct LayerMask
    {
        static readonly string[] s_Names = new string[32];

        int m_Mask;

        static LayerMask() { Reset(); }

        public int value
        {
            get { return m_Mask; }
            set { m_Mask = value; }
        }

        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
        public static implicit operator LayerMask(int intVal) { return new LayerMask { m_Mask = intVal }; }

        public static int NameToLayer(string layerName)
        {
            for (int i = 0; i < 32; i++)
                if (!string.IsNullOrEmpty(s_Names[i]) && s_Names[i] == layerName)
                    return i;
            return -1;
        }

        public static string LayerToName(int layer)
        {
            return layer >= 0 && layer < 32 ? s_Names[layer] ?? "" : "";
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string n in layerNames)
            {
                int layer = NameToLayer(n);
                if (layer >= 0)
                    mask |= 1 << layer;
            }
            return mask;
        }

        // Stand-in setter: names a user layer (8-31), as the project's tag manager would.
        public static void SetLayerName(int layer, string layerName) { s_Names[layer] = layerName; }

        /// <summary>
        /// Not a Unity member: it restores the built-in names and clears every name set with
        /// SetLayerName.
        /// </summary>
        internal static void Reset()
        {
            System.Array.Clear(s_Names);
            s_Names[0] = "Default";
            s_Names[1] = "TransparentFX";
            s_Names[2] = "Ignore Raycast";
            s_Names[4] = "Water";
            s_Names[5] = "UI";
        }
    }
}
