/*
 * Rotates a vector, either to face a direction measured from Vector3.forward or by an angle about
 * an axis. The half-turn and no-turn cases take shortcuts.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Zero.TelnoLio.Base
{
    public class TransformUtil  
    { 
        public static Vector3 rotateByDir(Vector3 source, Vector3 dir)
        {
            Quaternion q; 
            // Back is handled directly because it is opposite to forward, where a from-to rotation
            // has no single axis. Negating x and z is a half turn about the y axis, so (1,2,3)
            // becomes (-1,2,-3).
            if (dir == Vector3.back)
                return new Vector3(-source.x, source.y, -source.z);
            else if (dir == Vector3.forward)
                return source;
            else
                q = Quaternion.FromToRotation(Vector3.forward, dir);

            return q * source;
        }
        public static Vector3 rotateByAngle(float angle, Vector3 source, Vector3 axis)
        {
            // The comparison is exact, so only an angle of exactly 180 or exactly 0 takes a
            // shortcut. The 180 case is applied as a half turn about the y axis.
            if (angle == 180)
                return new Vector3(-source.x, source.y, -source.z);
            else if (angle == 0)
                return source;
            else
                return Quaternion.AngleAxis(angle, axis) * source;
        }
    }
}
