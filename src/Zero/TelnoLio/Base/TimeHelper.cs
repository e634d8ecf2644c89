/*
 * Caches Unity's game time, real time since startup and frame delta in static fields. Readers see
 * 0 until Update is first called, and the values change only when Update runs again.
 */
using UnityEngine;

namespace Zero.TelnoLio.Base
{
    public class TimeHelper
    {
        static float _curTime = 0;
        static float _curRealtime = 0;
        static float _curDeltaTime = 0;

        public static float curTime { get { return _curTime; } }
        public static float curRealtime { get { return _curRealtime; } }
        public static float curDeltaTime { get { return _curDeltaTime; } }
        public static void Update()
        {
            _curTime = Time.time;
            _curRealtime = Time.realtimeSinceStartup;
            _curDeltaTime = Time.deltaTime;
        } 
    }
}
