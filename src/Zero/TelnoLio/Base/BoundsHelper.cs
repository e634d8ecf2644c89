/*
 * Tests whether a GameObject's MeshRenderer world bounds overlap a given box; an object without a
 * MeshRenderer counts as outside.
 */
using UnityEngine;


namespace Zero.TelnoLio.Base
{
    public class BoundsHelper
    {
        public static bool MeshObjInBox(Bounds box, GameObject obj)
        {
            MeshRenderer meshRenderer = obj.GetComponent<MeshRenderer>();
            if (meshRenderer == null)
                return false;

            return meshRenderer.bounds.Intersects(box);
        }
    }

}
