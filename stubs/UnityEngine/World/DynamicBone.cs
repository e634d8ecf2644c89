// Stand-in for the asset-store bone physics component DynamicBone: the global switch the code sets; no bones move.
using UnityEngine;

public class DynamicBone : MonoBehaviour
{
    public static bool dynamicBoneEnable = true;
}
