/*
 * Exposes the TMPro.TextAlignmentOptions enum to Lua through xLua. __Register builds an empty
 * instance side, then a class table holding each of the 36 named alignment values plus a
 * __CastFrom function. Lua code calls __CastFrom to turn a number or a name string into the
 * matching enum value. Both methods look up the ObjectTranslator bound to the Lua state they are
 * handed, and they push values through that translator.
 */
using System;
using XLua;
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;
using LuaCSFunction = XLua.LuaDLL.lua_CSFunction;


namespace XLua.CSObjectWrap
{
    using Utils = XLua.Utils;
    public class TMProTextAlignmentOptionsWrap
    {
        public static void __Register(RealStatePtr L)
        {
			// The translator is looked up from the state pointer on each call instead of being
			// cached, so the same wrapper can serve any Lua state that has a registered
			// translator.
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            System.Type type = typeof(TMPro.TextAlignmentOptions);
			// All the instance counts are zero: an enum value carries no methods, getters or
			// setters that Lua could call on it.
			Utils.BeginObjectRegister(type, L, translator, 0, 0, 0, 0, -1);

			
			// Every instance hook is passed as null, which matches the zero counts given to
			// BeginObjectRegister just above.
			Utils.EndObjectRegister(type, L, translator, null, null,
			    null, null, null);

            // No creator function is given, so Lua cannot construct the enum. The field count 37
            // is the 36 named values registered below plus __CastFrom; adding or removing an entry
            // should keep this number in step.
            Utils.BeginClassRegister(type, L, null, 37, 0, 0);
			// Index -4 is the stack slot of the class table set up by BeginClassRegister. Every
			// RegisterObject and RegisterFunc call must therefore stay between BeginClassRegister
			// and EndClassRegister, with nothing left pushed in between.
			Utils.RegisterObject(L, translator, -4, "TopLeft", TMPro.TextAlignmentOptions.TopLeft);
			Utils.RegisterObject(L, translator, -4, "Top", TMPro.TextAlignmentOptions.Top);
			Utils.RegisterObject(L, translator, -4, "TopRight", TMPro.TextAlignmentOptions.TopRight);
			Utils.RegisterObject(L, translator, -4, "TopJustified", TMPro.TextAlignmentOptions.TopJustified);
			Utils.RegisterObject(L, translator, -4, "TopFlush", TMPro.TextAlignmentOptions.TopFlush);
			Utils.RegisterObject(L, translator, -4, "TopGeoAligned", TMPro.TextAlignmentOptions.TopGeoAligned);
			Utils.RegisterObject(L, translator, -4, "Left", TMPro.TextAlignmentOptions.Left);
			Utils.RegisterObject(L, translator, -4, "Center", TMPro.TextAlignmentOptions.Center);
			Utils.RegisterObject(L, translator, -4, "Right", TMPro.TextAlignmentOptions.Right);
			Utils.RegisterObject(L, translator, -4, "Justified", TMPro.TextAlignmentOptions.Justified);
			Utils.RegisterObject(L, translator, -4, "Flush", TMPro.TextAlignmentOptions.Flush);
			Utils.RegisterObject(L, translator, -4, "CenterGeoAligned", TMPro.TextAlignmentOptions.CenterGeoAligned);
			Utils.RegisterObject(L, translator, -4, "BottomLeft", TMPro.TextAlignmentOptions.BottomLeft);
			Utils.RegisterObject(L, translator, -4, "Bottom", TMPro.TextAlignmentOptions.Bottom);
			Utils.RegisterObject(L, translator, -4, "BottomRight", TMPro.TextAlignmentOptions.BottomRight);
			Utils.RegisterObject(L, translator, -4, "BottomJustified", TMPro.TextAlignmentOptions.BottomJustified);
			Utils.RegisterObject(L, translator, -4, "BottomFlush", TMPro.TextAlignmentOptions.BottomFlush);
			Utils.RegisterObject(L, translator, -4, "BottomGeoAligned", TMPro.TextAlignmentOptions.BottomGeoAligned);
			Utils.RegisterObject(L, translator, -4, "BaselineLeft", TMPro.TextAlignmentOptions.BaselineLeft);
			Utils.RegisterObject(L, translator, -4, "Baseline", TMPro.TextAlignmentOptions.Baseline);
			Utils.RegisterObject(L, translator, -4, "BaselineRight", TMPro.TextAlignmentOptions.BaselineRight);
			Utils.RegisterObject(L, translator, -4, "BaselineJustified", TMPro.TextAlignmentOptions.BaselineJustified);
			Utils.RegisterObject(L, translator, -4, "BaselineFlush", TMPro.TextAlignmentOptions.BaselineFlush);
			Utils.RegisterObject(L, translator, -4, "BaselineGeoAligned", TMPro.TextAlignmentOptions.BaselineGeoAligned);
			Utils.RegisterObject(L, translator, -4, "MidlineLeft", TMPro.TextAlignmentOptions.MidlineLeft);
			Utils.RegisterObject(L, translator, -4, "Midline", TMPro.TextAlignmentOptions.Midline);
			Utils.RegisterObject(L, translator, -4, "MidlineRight", TMPro.TextAlignmentOptions.MidlineRight);
			Utils.RegisterObject(L, translator, -4, "MidlineJustified", TMPro.TextAlignmentOptions.MidlineJustified);
			Utils.RegisterObject(L, translator, -4, "MidlineFlush", TMPro.TextAlignmentOptions.MidlineFlush);
			Utils.RegisterObject(L, translator, -4, "MidlineGeoAligned", TMPro.TextAlignmentOptions.MidlineGeoAligned);
			Utils.RegisterObject(L, translator, -4, "CaplineLeft", TMPro.TextAlignmentOptions.CaplineLeft);
			Utils.RegisterObject(L, translator, -4, "Capline", TMPro.TextAlignmentOptions.Capline);
			Utils.RegisterObject(L, translator, -4, "CaplineRight", TMPro.TextAlignmentOptions.CaplineRight);
			Utils.RegisterObject(L, translator, -4, "CaplineJustified", TMPro.TextAlignmentOptions.CaplineJustified);
			Utils.RegisterObject(L, translator, -4, "CaplineFlush", TMPro.TextAlignmentOptions.CaplineFlush);
			Utils.RegisterObject(L, translator, -4, "CaplineGeoAligned", TMPro.TextAlignmentOptions.CaplineGeoAligned);
			// __CastFrom is stored as a class field next to the values, so Lua reaches it as a
			// member of the enum's class table.
			Utils.RegisterFunc(L, -4, "__CastFrom", __CastFrom);
            
			
			// This closes the class registration, so it has to come after the last field is
			// registered.
			Utils.EndClassRegister(type, L, translator);
        }
        
		
        /// <summary>
        /// The attribute marks this static method as a callback that native Lua code may invoke,
        /// which ahead-of-time compiled platforms need for delegates handed to native code.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int __CastFrom(RealStatePtr L)
		{
			var translator = ObjectTranslatorPool.Instance.Find(L);
			// Only argument 1 is inspected, and any further arguments are ignored.
			LuaTypes lua_type = LuaAPI.lua_type(L, 1);
			if (lua_type == LuaTypes.LUA_TNUMBER)
            {
                // A Lua number is converted to an integer and cast straight to the enum with no
                // range check. An integer that matches no named member is still pushed as an enum
                // value.
                translator.PushTMProTextAlignmentOptions(L, (TMPro.TextAlignmentOptions)LuaAPI.xlua_tointeger(L, 1));
            }
			else if(lua_type == LuaTypes.LUA_TSTRING)
			{
                // Each nested test runs only when every earlier name failed to match, so the names
                // are tried top to bottom. The first exact match wins.
                if (!LuaAPI.xlua_is_eq_str(L, 1, "TopLeft")) {
                if (!LuaAPI.xlua_is_eq_str(L, 1, "Top")) {
                if (!LuaAPI.xlua_is_eq_str(L, 1, "TopRight")) {
                if (!LuaAPI.xlua_is_eq_str(L, 1, "TopJustified")) {
                if (!LuaAPI.xlua_is_eq_str(L, 1, "TopFlush")) {
                if (!LuaAPI.xlua_is_eq_str(L, 1, "TopGeoAligned")) {
                if (!LuaAPI.xlua_is_eq_str(L, 1, "Left")) {
                if (!LuaAPI.xlua_is_eq_str(L, 1, "Center")) {
                if (!LuaAPI.xlua_is_eq_str(L, 1, "Right")) {
                if (!LuaAPI.xlua_is_eq_str(L, 1, "Justified")) {
                if (!LuaAPI.xlua_is_eq_str(L, 1, "Flush")) {
                if (!LuaAPI.xlua_is_eq_str(L, 1, "CenterGeoAligned")) {
                if (!LuaAPI.xlua_is_eq_str(L, 1, "BottomLeft")) {
                // The comparison covers the whole string. "Bottom" therefore fails the
                // "BottomLeft" test above and matches here, instead of being caught by a prefix.
                if (!LuaAPI.xlua_is_eq_str(L, 1, "Bottom")) {
                if (!LuaAPI.xlua_is_eq_str(L, 1, "BottomRight")) {
                if (!LuaAPI.xlua_is_eq_str(L, 1, "BottomJustified")) {
                if (!LuaAPI.xlua_is_eq_str(L, 1, "BottomFlush")) {
                if (!LuaAPI.xlua_is_eq_str(L, 1, "BottomGeoAligned")) {
                if (!LuaAPI.xlua_is_eq_str(L, 1, "BaselineLeft")) {
                if (!LuaAPI.xlua_is_eq_str(L, 1, "Baseline")) {
                if (!LuaAPI.xlua_is_eq_str(L, 1, "BaselineRight")) {
                if (!LuaAPI.xlua_is_eq_str(L, 1, "BaselineJustified")) {
                if (!LuaAPI.xlua_is_eq_str(L, 1, "BaselineFlush")) {
                if (!LuaAPI.xlua_is_eq_str(L, 1, "BaselineGeoAligned")) {
                if (!LuaAPI.xlua_is_eq_str(L, 1, "MidlineLeft")) {
                if (!LuaAPI.xlua_is_eq_str(L, 1, "Midline")) {
                if (!LuaAPI.xlua_is_eq_str(L, 1, "MidlineRight")) {
                if (!LuaAPI.xlua_is_eq_str(L, 1, "MidlineJustified")) {
                if (!LuaAPI.xlua_is_eq_str(L, 1, "MidlineFlush")) {
                if (!LuaAPI.xlua_is_eq_str(L, 1, "MidlineGeoAligned")) {
                if (!LuaAPI.xlua_is_eq_str(L, 1, "CaplineLeft")) {
                if (!LuaAPI.xlua_is_eq_str(L, 1, "Capline")) {
                if (!LuaAPI.xlua_is_eq_str(L, 1, "CaplineRight")) {
                if (!LuaAPI.xlua_is_eq_str(L, 1, "CaplineJustified")) {
                if (!LuaAPI.xlua_is_eq_str(L, 1, "CaplineFlush")) {
                if (!LuaAPI.xlua_is_eq_str(L, 1, "CaplineGeoAligned")) {
                // Reached only when the string equals none of the 36 names. Because each test is
                // an exact comparison, a string that differs from a name only in letter case, such
                // as "topleft", also ends up here. The result of luaL_error is returned in place
                // of a value count.
                return LuaAPI.luaL_error(L, "invalid string for TMPro.TextAlignmentOptions!");
                } else {
                    translator.PushTMProTextAlignmentOptions(L, TMPro.TextAlignmentOptions.CaplineGeoAligned);
                }} else {
                    translator.PushTMProTextAlignmentOptions(L, TMPro.TextAlignmentOptions.CaplineFlush);
                }} else {
                    translator.PushTMProTextAlignmentOptions(L, TMPro.TextAlignmentOptions.CaplineJustified);
                }} else {
                    translator.PushTMProTextAlignmentOptions(L, TMPro.TextAlignmentOptions.CaplineRight);
                }} else {
                    translator.PushTMProTextAlignmentOptions(L, TMPro.TextAlignmentOptions.Capline);
                }} else {
                    translator.PushTMProTextAlignmentOptions(L, TMPro.TextAlignmentOptions.CaplineLeft);
                }} else {
                    translator.PushTMProTextAlignmentOptions(L, TMPro.TextAlignmentOptions.MidlineGeoAligned);
                }} else {
                    translator.PushTMProTextAlignmentOptions(L, TMPro.TextAlignmentOptions.MidlineFlush);
                }} else {
                    translator.PushTMProTextAlignmentOptions(L, TMPro.TextAlignmentOptions.MidlineJustified);
                }} else {
                    translator.PushTMProTextAlignmentOptions(L, TMPro.TextAlignmentOptions.MidlineRight);
                }} else {
                    translator.PushTMProTextAlignmentOptions(L, TMPro.TextAlignmentOptions.Midline);
                }} else {
                    translator.PushTMProTextAlignmentOptions(L, TMPro.TextAlignmentOptions.MidlineLeft);
                }} else {
                    translator.PushTMProTextAlignmentOptions(L, TMPro.TextAlignmentOptions.BaselineGeoAligned);
                }} else {
                    translator.PushTMProTextAlignmentOptions(L, TMPro.TextAlignmentOptions.BaselineFlush);
                }} else {
                    translator.PushTMProTextAlignmentOptions(L, TMPro.TextAlignmentOptions.BaselineJustified);
                }} else {
                    translator.PushTMProTextAlignmentOptions(L, TMPro.TextAlignmentOptions.BaselineRight);
                }} else {
                    translator.PushTMProTextAlignmentOptions(L, TMPro.TextAlignmentOptions.Baseline);
                }} else {
                    translator.PushTMProTextAlignmentOptions(L, TMPro.TextAlignmentOptions.BaselineLeft);
                }} else {
                    translator.PushTMProTextAlignmentOptions(L, TMPro.TextAlignmentOptions.BottomGeoAligned);
                }} else {
                    translator.PushTMProTextAlignmentOptions(L, TMPro.TextAlignmentOptions.BottomFlush);
                }} else {
                    translator.PushTMProTextAlignmentOptions(L, TMPro.TextAlignmentOptions.BottomJustified);
                }} else {
                    translator.PushTMProTextAlignmentOptions(L, TMPro.TextAlignmentOptions.BottomRight);
                }} else {
                    translator.PushTMProTextAlignmentOptions(L, TMPro.TextAlignmentOptions.Bottom);
                }} else {
                    translator.PushTMProTextAlignmentOptions(L, TMPro.TextAlignmentOptions.BottomLeft);
                }} else {
                    translator.PushTMProTextAlignmentOptions(L, TMPro.TextAlignmentOptions.CenterGeoAligned);
                }} else {
                    translator.PushTMProTextAlignmentOptions(L, TMPro.TextAlignmentOptions.Flush);
                }} else {
                    translator.PushTMProTextAlignmentOptions(L, TMPro.TextAlignmentOptions.Justified);
                }} else {
                    translator.PushTMProTextAlignmentOptions(L, TMPro.TextAlignmentOptions.Right);
                }} else {
                    translator.PushTMProTextAlignmentOptions(L, TMPro.TextAlignmentOptions.Center);
                }} else {
                    translator.PushTMProTextAlignmentOptions(L, TMPro.TextAlignmentOptions.Left);
                }} else {
                    translator.PushTMProTextAlignmentOptions(L, TMPro.TextAlignmentOptions.TopGeoAligned);
                }} else {
                    translator.PushTMProTextAlignmentOptions(L, TMPro.TextAlignmentOptions.TopFlush);
                }} else {
                    translator.PushTMProTextAlignmentOptions(L, TMPro.TextAlignmentOptions.TopJustified);
                }} else {
                    translator.PushTMProTextAlignmentOptions(L, TMPro.TextAlignmentOptions.TopRight);
                }} else {
                    // For the input "Top", the first test fails on "TopLeft" and the second test
                    // matches, so control lands in this else and "Top" is pushed.
                    translator.PushTMProTextAlignmentOptions(L, TMPro.TextAlignmentOptions.Top);
                }} else {
                    // This outermost else belongs to the first test, so a string equal to
                    // "TopLeft" takes this branch and skips every other comparison.
                    translator.PushTMProTextAlignmentOptions(L, TMPro.TextAlignmentOptions.TopLeft);
                }
			} else {
			    // Any other Lua type lands here, including nil when __CastFrom is called with no
			    // argument.
			    return LuaAPI.luaL_error(L, "invalid lua type for TMPro.TextAlignmentOptions! Expect number or string, got + " + lua_type);
			}

            
            // Exactly one value, the pushed enum, is returned to Lua on every path that does not
            // raise an error.
            return 1;
        }
		
		
	}
	
}
