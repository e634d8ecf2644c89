// Stand-in for the asset-store image effect RFX4_DistortionAndBloom: keeps the settings the code sets; draws nothing.
using UnityEngine;

public class RFX4_DistortionAndBloom : MonoBehaviour
{
    public float RenderTextureResolutoinFactor = 0.25f;
    public float Threshold = 2f;
    public float SoftKnee;
    public float Radius = 7f;
    public float Intensity = 1f;
    public bool HighQuality;
    public bool AntiFlicker;

    // Nothing is drawn, so no copy camera is made.
    public void SetForCameraCopyCam(Camera cam) { }
}
