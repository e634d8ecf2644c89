/*
 * Makes the GameLoadingTaskType enum available to Lua. __Register fills a class table with its 13
 * named values and a __CastFrom function, and leaves the instance side empty. __CastFrom accepts
 * either an integer, which it casts directly, or a string that must exactly equal one of the 13
 * names, and it pushes the resulting enum value through the state's ObjectTranslator. Registration
 * must run before Lua code can read these names or call __CastFrom.
 */
using System;
using XLua;
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;
using LuaCSFunction = XLua.LuaDLL.lua_CSFunction;


namespace XLua.CSObjectWrap
{
    using Utils = XLua.Utils;
    public class ZeroZeroEngineUIGameLoadingTaskTypeWrap
    {
        public static void __Register(RealStatePtr L)
        {
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            System.Type type = typeof(Zero.TelnoLio.UI.GameLoadingTaskType);
			Utils.BeginObjectRegister(type, L, translator, 0, 0, 0, 0, -1);

			
			Utils.EndObjectRegister(type, L, translator, null, null,
			    null, null, null);

            // The count 14 is the 13 enum values plus the __CastFrom function; keep it matched to
            // the registrations below.
            Utils.BeginClassRegister(type, L, null, 14, 0, 0);
			// Each value is stored under its own name in the class table at stack index -4, which
			// stays valid only until EndClassRegister runs.
			Utils.RegisterObject(L, translator, -4, "None", Zero.TelnoLio.UI.GameLoadingTaskType.None);
			Utils.RegisterObject(L, translator, -4, "GameUpdate", Zero.TelnoLio.UI.GameLoadingTaskType.GameUpdate);
			Utils.RegisterObject(L, translator, -4, "ResDepFile", Zero.TelnoLio.UI.GameLoadingTaskType.ResDepFile);
			Utils.RegisterObject(L, translator, -4, "ShaderList", Zero.TelnoLio.UI.GameLoadingTaskType.ShaderList);
			Utils.RegisterObject(L, translator, -4, "GameCritRes", Zero.TelnoLio.UI.GameLoadingTaskType.GameCritRes);
			Utils.RegisterObject(L, translator, -4, "GameInit", Zero.TelnoLio.UI.GameLoadingTaskType.GameInit);
			Utils.RegisterObject(L, translator, -4, "Login", Zero.TelnoLio.UI.GameLoadingTaskType.Login);
			Utils.RegisterObject(L, translator, -4, "ConnectToServer", Zero.TelnoLio.UI.GameLoadingTaskType.ConnectToServer);
			Utils.RegisterObject(L, translator, -4, "ResPreloadForCreateRole", Zero.TelnoLio.UI.GameLoadingTaskType.ResPreloadForCreateRole);
			Utils.RegisterObject(L, translator, -4, "GameScene", Zero.TelnoLio.UI.GameLoadingTaskType.GameScene);
			Utils.RegisterObject(L, translator, -4, "GameScenePreload", Zero.TelnoLio.UI.GameLoadingTaskType.GameScenePreload);
			Utils.RegisterObject(L, translator, -4, "ChangeRoles", Zero.TelnoLio.UI.GameLoadingTaskType.ChangeRoles);
			Utils.RegisterObject(L, translator, -4, "DLCUpdate", Zero.TelnoLio.UI.GameLoadingTaskType.DLCUpdate);
			// Registered last, so Lua sees __CastFrom as one more field of the class table.
			Utils.RegisterFunc(L, -4, "__CastFrom", __CastFrom);
            
			
			Utils.EndClassRegister(type, L, translator);
        }
        
		
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int __CastFrom(RealStatePtr L)
		{
			var translator = ObjectTranslatorPool.Instance.Find(L);
			LuaTypes lua_type = LuaAPI.lua_type(L, 1);
			if (lua_type == LuaTypes.LUA_TNUMBER)
            {
                // Any integer is accepted here: the cast does not check that the value names a
                // member.
                translator.PushZeroZeroEngineUIGameLoadingTaskType(L, (Zero.TelnoLio.UI.GameLoadingTaskType)LuaAPI.xlua_tointeger(L, 1));
            }
			else if(lua_type == LuaTypes.LUA_TSTRING)
			{
                // The tests run from "None" down to "DLCUpdate". Only a string that fails every
                // test reaches the error, and a match exits through the else paired with its test.
                if (!LuaAPI.xlua_is_eq_str(L, 1, "None")) {
                if (!LuaAPI.xlua_is_eq_str(L, 1, "GameUpdate")) {
                if (!LuaAPI.xlua_is_eq_str(L, 1, "ResDepFile")) {
                if (!LuaAPI.xlua_is_eq_str(L, 1, "ShaderList")) {
                if (!LuaAPI.xlua_is_eq_str(L, 1, "GameCritRes")) {
                if (!LuaAPI.xlua_is_eq_str(L, 1, "GameInit")) {
                if (!LuaAPI.xlua_is_eq_str(L, 1, "Login")) {
                if (!LuaAPI.xlua_is_eq_str(L, 1, "ConnectToServer")) {
                // Whole-string comparison keeps "GameScene" from matching "GameScenePreload" and
                // the reverse, so the order of these two tests does not decide the result.
                if (!LuaAPI.xlua_is_eq_str(L, 1, "ResPreloadForCreateRole")) {
                if (!LuaAPI.xlua_is_eq_str(L, 1, "GameScene")) {
                if (!LuaAPI.xlua_is_eq_str(L, 1, "GameScenePreload")) {
                if (!LuaAPI.xlua_is_eq_str(L, 1, "ChangeRoles")) {
                if (!LuaAPI.xlua_is_eq_str(L, 1, "DLCUpdate")) {
                // A string matching none of the 13 names raises a Lua error. The message uses a
                // type name that differs from the registered one.
                return LuaAPI.luaL_error(L, "invalid string for Zero.ZeroEngine.UI.GameLoadingTaskType!");
                } else {
                    // The innermost else belongs to the last test, "DLCUpdate". The else branches
                    // that follow climb back up the chain toward "None".
                    translator.PushZeroZeroEngineUIGameLoadingTaskType(L, Zero.TelnoLio.UI.GameLoadingTaskType.DLCUpdate);
                }} else {
                    translator.PushZeroZeroEngineUIGameLoadingTaskType(L, Zero.TelnoLio.UI.GameLoadingTaskType.ChangeRoles);
                }} else {
                    translator.PushZeroZeroEngineUIGameLoadingTaskType(L, Zero.TelnoLio.UI.GameLoadingTaskType.GameScenePreload);
                }} else {
                    translator.PushZeroZeroEngineUIGameLoadingTaskType(L, Zero.TelnoLio.UI.GameLoadingTaskType.GameScene);
                }} else {
                    translator.PushZeroZeroEngineUIGameLoadingTaskType(L, Zero.TelnoLio.UI.GameLoadingTaskType.ResPreloadForCreateRole);
                }} else {
                    translator.PushZeroZeroEngineUIGameLoadingTaskType(L, Zero.TelnoLio.UI.GameLoadingTaskType.ConnectToServer);
                }} else {
                    translator.PushZeroZeroEngineUIGameLoadingTaskType(L, Zero.TelnoLio.UI.GameLoadingTaskType.Login);
                }} else {
                    translator.PushZeroZeroEngineUIGameLoadingTaskType(L, Zero.TelnoLio.UI.GameLoadingTaskType.GameInit);
                }} else {
                    translator.PushZeroZeroEngineUIGameLoadingTaskType(L, Zero.TelnoLio.UI.GameLoadingTaskType.GameCritRes);
                }} else {
                    translator.PushZeroZeroEngineUIGameLoadingTaskType(L, Zero.TelnoLio.UI.GameLoadingTaskType.ShaderList);
                }} else {
                    translator.PushZeroZeroEngineUIGameLoadingTaskType(L, Zero.TelnoLio.UI.GameLoadingTaskType.ResDepFile);
                }} else {
                    translator.PushZeroZeroEngineUIGameLoadingTaskType(L, Zero.TelnoLio.UI.GameLoadingTaskType.GameUpdate);
                }} else {
                    translator.PushZeroZeroEngineUIGameLoadingTaskType(L, Zero.TelnoLio.UI.GameLoadingTaskType.None);
                }
			} else {
			    // Non-number, non-string arguments, nil included, are rejected with the actual Lua
			    // type appended to the message.
			    return LuaAPI.luaL_error(L, "invalid lua type for Zero.ZeroEngine.UI.GameLoadingTaskType! Expect number or string, got + " + lua_type);
			}

            
            // One result is returned whichever branch pushed the value.
            return 1;
        }
		
		
	}
	
}
