// The project's generated glue that was missing: the typed pushers of the wrappers; values cross as userdata, read back by Get.
using System;

namespace XLua
{
    /// <summary>
    /// Each method is an extension on ObjectTranslator, so wrapper code can write
    /// translator.PushX(L, value) with the exact type; every body passes the value to the general
    /// Push unchanged.
    /// </summary>
    static class ObjectTranslatorPushers
    {
        /// <summary>
        /// Two Unity vector structs, then KeyCode, BlendWeights, ShadowProjection and
        /// TextAlignmentOptions, all handled the same way.
        /// </summary>
        public static void PushUnityEngineVector3(this ObjectTranslator t, IntPtr L, UnityEngine.Vector3 v) { t.Push(L, v); }
        public static void PushUnityEngineVector2(this ObjectTranslator t, IntPtr L, UnityEngine.Vector2 v) { t.Push(L, v); }
        public static void PushUnityEngineKeyCode(this ObjectTranslator t, IntPtr L, UnityEngine.KeyCode v) { t.Push(L, v); }
        public static void PushUnityEngineBlendWeights(this ObjectTranslator t, IntPtr L, UnityEngine.BlendWeights v) { t.Push(L, v); }
        public static void PushUnityEngineShadowProjection(this ObjectTranslator t, IntPtr L, UnityEngine.ShadowProjection v) { t.Push(L, v); }
        public static void PushTMProTextAlignmentOptions(this ObjectTranslator t, IntPtr L, TMPro.TextAlignmentOptions v) { t.Push(L, v); }
        /// <summary>
        /// For GameLoadingTaskType, POST_FX_TYPE and StickType, XLuaGenAutoRegister also registers
        /// a wrapper.
        /// </summary>
        public static void PushZeroZeroEngineUIGameLoadingTaskType(this ObjectTranslator t, IntPtr L, Zero.TelnoLio.UI.GameLoadingTaskType v) { t.Push(L, v); }
        public static void PushZeroZeroEngineGamePostFXUtilsPOST_FX_TYPE(this ObjectTranslator t, IntPtr L, Zero.TelnoLio.Game.PostFXUtils.POST_FX_TYPE v) { t.Push(L, v); }
        public static void PushZeroZeroEngineUtilsDuckStickStickType(this ObjectTranslator t, IntPtr L, Zero.TelnoLio.Utils.DuckStick.StickType v) { t.Push(L, v); }
    }
}
