// The project's generated glue that was missing: hands the 22 wrappers (by their types) and DelegateBridge to the xLua replacement.
using System;
using System.Runtime.CompilerServices;
using XLua.CSObjectWrap;

namespace XLua
{
    /// <summary>
    /// Puts each wrapper's register method into WrapRegistry.Wrappers, keyed by the C# type it
    /// exposes, and sets the factory that builds delegate bridges.
    /// </summary>
    static class XLuaGenAutoRegister
    {
        /// <summary>
        /// The runtime runs this once, before other code in the module uses a static member, so the
        /// table is filled before any lookup.
        /// </summary>
        [ModuleInitializer]
        internal static void Init()
        {
            var w = WrapRegistry.Wrappers;
            // The method group is stored, not called here; the wrapper's __Register runs only when
            // something takes it from the table.
            w[typeof(MMO.NickUI.NickMgr)] = MMONickUINickMgrWrap.__Register;
            w[typeof(MMO.NickUI.NickOne)] = MMONickUINickOneWrap.__Register;
            w[typeof(MMO.NickUI.NickPad)] = MMONickUINickPadWrap.__Register;
            w[typeof(MMO.SC.Flag.StateFlagUtil)] = MMOSCFlagStateFlagUtilWrap.__Register;
            w[typeof(MMO.SC.SCVUtil)] = MMOSCSCVUtilWrap.__Register;
            // Enum types get table entries like classes do; six of them also have typed pushers in
            // ObjectTranslatorPushers.
            w[typeof(TMPro.TextAlignmentOptions)] = TMProTextAlignmentOptionsWrap.__Register;
            w[typeof(UnityEngine.BlendWeights)] = UnityEngineBlendWeightsWrap.__Register;
            w[typeof(UnityEngine.ShadowProjection)] = UnityEngineShadowProjectionWrap.__Register;
            w[typeof(Zero.TelnoLio.Game.MapItem)] = ZeroZeroEngineGameMapItemWrap.__Register;
            w[typeof(Zero.TelnoLio.Game.DuckLoadMgr)] = ZeroZeroEngineGameDuckLoadMgrWrap.__Register;
            w[typeof(Zero.TelnoLio.Game.DuckResult)] = ZeroZeroEngineGameDuckResultWrap.__Register;
            // A nested type is keyed by its own Type, apart from its containing class.
            w[typeof(Zero.TelnoLio.Game.GameCameraManager.GameCameraAction)] = ZeroZeroEngineGameGameCameraManagerGameCameraActionWrap.__Register;
            w[typeof(Zero.TelnoLio.Game.PostFXUtils.POST_FX_TYPE)] = ZeroZeroEngineGamePostFXUtilsPOST_FX_TYPEWrap.__Register;
            w[typeof(Zero.TelnoLio.UI.GameLoadingTaskType)] = ZeroZeroEngineUIGameLoadingTaskTypeWrap.__Register;
            w[typeof(Zero.TelnoLio.UI.GameLoadingView)] = ZeroZeroEngineUIGameLoadingViewWrap.__Register;
            w[typeof(Zero.TelnoLio.UI.GridImage)] = ZeroZeroEngineUIGridImageWrap.__Register;
            w[typeof(Zero.TelnoLio.UI.GuidAnim)] = ZeroZeroEngineUIGuidAnimWrap.__Register;
            w[typeof(Zero.TelnoLio.UI.HeadTexture)] = ZeroZeroEngineUIHeadTextureWrap.__Register;
            w[typeof(Zero.TelnoLio.UI.IgnoreClick)] = ZeroZeroEngineUIIgnoreClickWrap.__Register;
            w[typeof(Zero.TelnoLio.UI.TextMeshProUGUIEx)] = ZeroZeroEngineUITextMeshProUGUIExWrap.__Register;
            // StickType and its containing DuckStick need separate entries.
            w[typeof(Zero.TelnoLio.Utils.DuckStick.StickType)] = ZeroZeroEngineUtilsDuckStickStickTypeWrap.__Register;
            w[typeof(Zero.TelnoLio.Utils.DuckStick)] = ZeroZeroEngineUtilsDuckStickWrap.__Register;
            // Only the lambda is stored: each call builds a new DelegateBridge from the reference
            // and env it is given.
            WrapRegistry.BridgeFactory = (reference, env) => new DelegateBridge(reference, env);
        }
    }
}
