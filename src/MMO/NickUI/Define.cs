/*
 * Holds the shared tuning for floating combat numbers and head pads. It keeps the sprite names,
 * the pad factories indexed by pad type, and the per-level animation phases that NickOne.Fly and
 * NickOne.Update read. The two conversion helpers are chained to carry a world point through the
 * main camera's screen space into the UI camera's world space.
 */
using UnityEngine;
using Zero.TelnoLio.Base;

namespace MMO.NickUI
{
    public static class NickDefine
    {

        public const int resNum = 2;//特效数量
        public const int idxName = 0, idxRealm = 1, idxTitle = 2, idxTitleIcon = 3, idxEffect = 4, idxTeamIcon = 5, idxCloud = 6;

        public static float[] time = new float[] { 0.4f, 1, 0.3f, };

        public static Vector3[] speed = new Vector3[] { Vector3.zero, Vector3.zero, Vector3.up * 300, };

        public static int length = 3;

        public static float commonScale = 2f;

        public static float superScale = 2.25f;

        public static int[] resPath = new int[2];

        public delegate BaseNickPad GenAction(int type);

        /// <summary>
        /// Indexed by pad type in NickMgr.GetNickPad. Entries 0 and 1 line up with the two pad
        /// pools there, so a new pad type needs an entry here and a larger pool array.
        /// </summary>
        public static GenAction[] genAction = new GenAction[] { NickPad.Gen, NickPad1.Gen };

        public static string bgAtlas = "Global_Common";

        public static string bgName = "main_task_team_bg";

        public static string bloodAtlas = "Global_Common";

        public static string bloodName = "main_task_pro";

        //-- BloodPreSprite 准备图
        public static string prepareAtlas = "Icon_PreSprite";

        public static string prepareName = "PreSprite_default";

        /// <summary>
        /// Indexed by the level passed to NickMgr.FlyNum, so valid levels are 0 to 2. Each scale
        /// row holds a, b and c of a*t*t + b*t + c, where t is the phase's remaining time. For
        /// level 0, phase 0 this gives 0.85 at t=0.35, peaks near 1.27 at t≈0.16 and ends at 1 at
        /// t=0.
        /// </summary>
        public static NickStep[] step = new NickStep[]
        {
            new NickStep
            {
                step = 3,
                time = new float[] { 0.35f, 0.3f, 0.15f, },
                speed = new Vector3[] { Vector3.zero, Vector3.zero, Vector3.one, },
                scale = new float[,]
                {
                    { -11.190476f, 3.4880953f, 1f, },
                    { 0, 0, 1f, },
                    { 0, 0, 1f, },
                },
                fadeTime = 0.5f,
            },
            new NickStep
            {
                step = 3,
                time = new float[] { 0.35f, 0.3f, 0.15f, },
                speed = new Vector3[] { Vector3.zero, Vector3.zero, Vector3.one, },
                scale = new float[,]
                {
                    { -18.095238f, 5.6190476f, 1.1f, },
                    { 0, 0, 1.1f, },
                    { 0, 0, 1.1f, },
                },
                fadeTime = 0.5f,
            },
            new NickStep
            {
                step = 3,
                time = new float[] { 0.3f, 0.3f, 0.3f, },
                speed = new Vector3[] { Vector3.zero, Vector3.zero, Vector3.one, },
                scale = new float[,]
                {
                    { -6.6666665f, 1.6666666f, 1f, },
                    { 0, 0, 1.1f, },
                    { 0, 0, 1.1f, },
                },
                fadeTime = 0.5f,
            },
        };

        public static Vector3 WorldToScreen(Vector3 worldPos, Camera camera) {
            return camera.WorldToScreenPoint(worldPos);
        }

        public static Vector3 ScreenToCanvas(Vector3 screenPos, Camera camera) {
            return camera.ScreenToWorldPoint(screenPos);
        }
    }

    /// <summary>
    /// step is the number of phases, and NickOne.Update finishes when its phase index reaches it. A
    /// speed of exactly Vector3.one is replaced in NickOne with the direction the caller gave.
    /// </summary>
    public class NickStep
    {
        public int step;
        public float[] time;
        public Vector3[] speed;
        public float[,] scale;
        public float fadeTime;
    }
}
