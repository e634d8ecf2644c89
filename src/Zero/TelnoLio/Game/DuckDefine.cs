/*
 * Holds the shared constants and mutable global counters of the duck loading system, read by
 * DuckLoadMgr, DuckLoadDict and DuckItem. The static fields are process-wide, so changing one
 * affects every loader at once.
 */
using UnityEngine;

namespace Zero.TelnoLio.Game
{
    /// <summary>
    /// 鸭子常量,定义,等
    /// </summary>
    public static class DuckDefine
    {
        /// <summary>
        /// 资源类型
        /// </summary>
        public const int ResType_Normal = 1; //普通
        public const int ResType_UI = 2;     //UI资源(目前无特殊处理)
        public const int ResType_NoCache = 3; //定制资源(无cache - 用完直接丢)

        public static string BodyName = "body";           //身体的名称
        public static bool Flash = true;                  //是否有flash效果
        public static string FlashShaderName = "X7/Character/Monster/MonsterSelfLightingVertex";   //flash效果中的shader
        public static string FlashName = "_SpecIntensity";                   //shader中修改数值的变量名

        public const int matCache = 5;                    //一个Mat保存材质数量(2个mat共享材质)

        /// <summary>
        /// Compared against Rc_NumArr in DuckLoadDict to choose how often resources are recycled.
        /// </summary>
        public static int cacheCount = 0;                  //缓冲数量(可实例化数量)
        public static int cacheMaxLimit = 100;             //缓冲上限
        /// <summary>
        /// Count of loads in flight across all DuckLoadDict buckets; a queued load starts only
        /// while this is below loadNum.
        /// </summary>
        public static int loadCount = 0;                   //加载数量
        /// <summary>
        /// DuckItem.GetLen subtracts a target's distance from this, so with 20 a target 5 away
        /// scores 15 and one beyond 20 scores below zero.
        /// </summary>
        public static float loadDis = 20;                  //加载半径
        /// <summary>
        /// Seconds between recomputations of the recycle rate in each DuckLoadDict.
        /// </summary>
        public static float unLoadTime = 1f;               //回收时间
        public static int effectLayer = 2;                 //鸭子距离影片 保留层级
        public static bool minLoad = true;                 //加速加载与实例化数量关联
        /// <summary>
        /// Size that DuckLoadMgr keeps its placeholder GameObject pool topped up to.
        /// </summary>
        public const int emptyCount = 20;                 //空场景数量
        public const int loopCount = 5;                   //帧数
        public const int loadNum = 2;             //每帧加载数量
        /// <summary>
        /// Rc_NumArr and Rc_CountArr are parallel tables, of which the first Rc_Len entries are
        /// read. The first entry whose threshold cacheCount reaches gives the recycle interval, so
        /// with threshold -1 any cacheCount of -1 or more picks interval 1.
        /// </summary>
        public static int Rc_Len = 1;
        public static int[] Rc_NumArr = { -1 };
        public static int[] Rc_CountArr = { 1 };
    }

}
