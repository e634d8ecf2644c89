// The maker's asset table component: a bundle's main object lists the bundle's assets in it.
using UnityEngine;

namespace Zero.Plugins.Components
{
    public class AssetList : MonoBehaviour
    {
        public Object[] list;
    }
}
