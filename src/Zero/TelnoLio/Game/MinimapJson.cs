/*
 * Serializes a camera's world-to-camera, camera-to-world and projection matrices and its field of
 * view to JSON with JsonUtility, and reads them back. These are the same kinds of values that
 * MapUtil's ray and projection helpers take.
 */
using UnityEngine;
namespace Zero.TelnoLio.Game
{
    [System.Serializable]
    public class MinimapJson
    {
        public Matrix4x4 worldToCamera;
        public Matrix4x4 cameraToWorld;
        public Matrix4x4 projection;
        public float fov;

        private MinimapJson(){}

        public static string ToJson(Camera cam)
        {
            // A null camera gives a null string instead of JSON.
            if(cam==null)
                return null;
            return JsonUtility.ToJson(new MinimapJson
            {
                worldToCamera = cam.worldToCameraMatrix,
                cameraToWorld =cam.cameraToWorldMatrix,
                projection = cam.projectionMatrix,
                fov = cam.fieldOfView
            });
        }

        public static MinimapJson FromJson(string jsonStr)
        {
            return JsonUtility.FromJson<MinimapJson>(jsonStr);
        }
    }
}
