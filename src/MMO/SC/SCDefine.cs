/*
 * Shared constants for the SC code. The SCV type ids index SCVMgr's per-type pools, which are
 * sized by SCVNum, so every id must stay below SCVNum. The rest are name strings and an animation
 * frame-rate value.
 */
using UnityEngine;

namespace MMO.SC
{
    public static class SCDefine
    {
        /// <summary>
        /// 三个术士战士幼虫
        /// </summary>
        public const byte SCVNum = 3;
        public const byte SCVType = 0;
        public const byte ZealotType = 1;
        public const byte LarvaType = 2;

        public static string TriggerStr = "trigger";
        public static string SpeedStr = "speed";
        public static string RideStr = "riding";
        public static string oneWeapon = "Bip001 Prop1";
        public static string twoWeapon = "Bip001 Prop2";
        public static string threeWeapon = "Bip001 Prop3";
        public static string ride = "ride";
        public static string back = "back";
        public static string rideBack = "back_";

        public static int AnimFPS = 3;
    }

}
