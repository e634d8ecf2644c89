/*
 * Rejects every raycast on this object's graphics, so pointer events pass through them.
 */
using UnityEngine;

namespace Zero.TelnoLio.UI
{
    public class IgnoreClick : MonoBehaviour, ICanvasRaycastFilter
    {
        public bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera)
        {
            return false;
        }
    }
}
