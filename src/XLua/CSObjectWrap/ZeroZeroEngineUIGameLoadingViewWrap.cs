/*
 * Exposes GameLoadingView to Lua through xLua. __Register fills the instance table with eighteen
 * method callbacks, six property getters and three setters, and fills the class table with a
 * static Instance getter and a constructor that always raises an error. Every callback looks up
 * the ObjectTranslator for the Lua state, takes the C# object from stack slot 1 and reads further
 * arguments from slot 2 onward. It then calls the matching C# member and returns how many values
 * it pushed. Overloaded methods choose a branch by argument count and Lua types, in the order
 * written, and a C# exception inside a callback becomes a Lua error carrying the exception text.
 */
using System;
using XLua;
using RealStatePtr = System.IntPtr;
using LuaAPI = XLua.LuaDLL.Lua;

namespace XLua.CSObjectWrap
{
    /// <summary>
    /// Holds only static callbacks and keeps no state between calls; each callback finds its
    /// translator again from L.
    /// </summary>
    public class ZeroZeroEngineUIGameLoadingViewWrap
    {
        /// <summary>
        /// This must run for a Lua state before Lua code uses GameLoadingView members. The
        /// Begin/End pairs bracket each group of RegisterFunc calls, with object members first and
        /// class members second.
        /// </summary>
        public static void __Register(RealStatePtr L)
        {
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			System.Type type = typeof(Zero.TelnoLio.UI.GameLoadingView);
			// The counts 0, 18, 6 and 3 match what is registered below: no metamethods, 18
			// methods, 6 getters and 3 setters. Keep them in step when adding or removing a
			// RegisterFunc line.
			Utils.BeginObjectRegister(type, L, translator, 0, 18, 6, 3, -1);
			
			// The Lua names equal the C# names. Lua calls them with colon syntax, as in
			// view:Init(), which puts the object in slot 1, where every method callback reads its
			// receiver.
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "Init", _m_Init);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SetViewGO", _m_SetViewGO);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SetTaskProgresses", _m_SetTaskProgresses);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SetActive", _m_SetActive);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "IsShowNotice", _m_IsShowNotice);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SetShowBG", _m_SetShowBG);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SetBGImgAlpha", _m_SetBGImgAlpha);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SetShowNoticeState", _m_SetShowNoticeState);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SetProgress", _m_SetProgress);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SetNotice", _m_SetNotice);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SetVersion", _m_SetVersion);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SetTaskProg", _m_SetTaskProg);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SmoothLoading", _m_SmoothLoading);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "EndSmoothLoading", _m_EndSmoothLoading);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "DelayTimeChangeNotice", _m_DelayTimeChangeNotice);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "EndDelayTimeChange", _m_EndDelayTimeChange);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SetAutoHideCallback", _m_SetAutoHideCallback);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "StopAll", _m_StopAll);
			
			// progress, gameObject and viewTransform get no setter registered below, so from Lua
			// they can only be read.
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "progress", _g_get_progress);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "gameObject", _g_get_gameObject);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "__showSortIndex", _g_get___showSortIndex);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "isAutoShowHide", _g_get_isAutoShowHide);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "viewTransform", _g_get_viewTransform);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "delayDisapperTime", _g_get_delayDisapperTime);
			
			// Only these three properties accept assignment from Lua, each through its own setter
			// callback.
			Utils.RegisterFunc(L, Utils.SETTER_IDX, "__showSortIndex", _s_set___showSortIndex);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "isAutoShowHide", _s_set_isAutoShowHide);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "delayDisapperTime", _s_set_delayDisapperTime);
            
			Utils.EndObjectRegister(type, L, translator, null, null,
			    null, null, null);

		    // The static getter count of 1 matches the single Instance getter registered next, and
		    // no static setters are registered.
		    Utils.BeginClassRegister(type, L, __CreateInstance, 1, 1, 0);
			
			// Because the constructor always errors, this static getter is the way Lua code
			// reaches a GameLoadingView object.
			Utils.RegisterFunc(L, Utils.CLS_GETTER_IDX, "Instance", _g_get_Instance);
			
			
			Utils.EndClassRegister(type, L, translator);
        }
        
		
        /// <summary>
        /// The attribute marks the static method as a native Lua callback, which ahead-of-time
        /// builds need in order to call it from C. Each callback here carries it.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int __CreateInstance(RealStatePtr L)
        {
			// This always raises a Lua error, so calling the class from Lua never builds an
			// object; Lua gets the view through Instance.
			return LuaAPI.luaL_error(L, "Zero.ZeroEngine.UI.GameLoadingView does not have a constructor!");
        }
        
		
		
        
		[MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_Init(RealStatePtr L)
        {
		    // The try covers the translator lookup, the argument reads and the call, so a failure
		    // in any of them surfaces in Lua as an error.
		    try {
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            		
			
            {
                // Slot 1 is the receiver. If it comes back null, the call below throws
                // NullReferenceException, which the catch reports as a Lua error.
                Zero.TelnoLio.UI.GameLoadingView gen_to_be_invoked = (Zero.TelnoLio.UI.GameLoadingView)translator.FastGetCSObj(L, 1);
            
            
                gen_to_be_invoked.Init(  );
            
            
                // Nothing is pushed, so the Lua caller receives no results.
                return 0;
            }
            
            } catch(System.Exception gen_e) {
                // luaL_error raises the Lua error and does not return normally; the int return
                // only satisfies the callback signature.
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_SetViewGO(RealStatePtr L)
        {
		    try {
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            		
			
            {
                Zero.TelnoLio.UI.GameLoadingView gen_to_be_invoked = (Zero.TelnoLio.UI.GameLoadingView)translator.FastGetCSObj(L, 1);
                // No argument count is checked. Slots 2 and 3 are converted to GameObject, and
                // anything past slot 3 is ignored.
                UnityEngine.GameObject gen_param_0 = (UnityEngine.GameObject)translator.GetObject(L, 2, typeof(UnityEngine.GameObject));
                UnityEngine.GameObject gen_param_1 = (UnityEngine.GameObject)translator.GetObject(L, 3, typeof(UnityEngine.GameObject));
                
                gen_to_be_invoked.SetViewGO( gen_param_0, gen_param_1 );
            
            
                return 0;
            }
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_SetTaskProgresses(RealStatePtr L)
        {
		    try {
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            		
			
            // The count includes the receiver, so 2 means one Lua argument and 3 means two.
            int gen_param_count = LuaAPI.lua_gettop(L);
            
            // One argument that converts to object[] selects the single-parameter overload. With
            // two arguments, the next branch requires both a task-type array and a float array.
            if(gen_param_count == 2&& translator.Assignable<object[]>(L, 2)) 
            {
                Zero.TelnoLio.UI.GameLoadingView gen_to_be_invoked = (Zero.TelnoLio.UI.GameLoadingView)translator.FastGetCSObj(L, 1);
                object[] gen_param_0 = (object[])translator.GetObject(L, 2, typeof(object[]));
                
                gen_to_be_invoked.SetTaskProgresses( gen_param_0 );
            
            
                return 0;
            }
            if(gen_param_count == 3&& translator.Assignable<Zero.TelnoLio.UI.GameLoadingTaskType[]>(L, 2)&& translator.Assignable<float[]>(L, 3)) 
            {
                Zero.TelnoLio.UI.GameLoadingView gen_to_be_invoked = (Zero.TelnoLio.UI.GameLoadingView)translator.FastGetCSObj(L, 1);
                Zero.TelnoLio.UI.GameLoadingTaskType[] gen_param_0 = (Zero.TelnoLio.UI.GameLoadingTaskType[])translator.GetObject(L, 2, typeof(Zero.TelnoLio.UI.GameLoadingTaskType[]));
                float[] gen_param_1 = (float[])translator.GetObject(L, 3, typeof(float[]));
                
                gen_to_be_invoked.SetTaskProgresses( gen_param_0, gen_param_1 );
            
            
                return 0;
            }
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
            // This line is reached only when no branch matched, for example with no arguments or
            // with arrays of the wrong kind.
            return LuaAPI.luaL_error(L, "invalid arguments to Zero.ZeroEngine.UI.GameLoadingView.SetTaskProgresses!");
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_SetActive(RealStatePtr L)
        {
		    try {
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            		
			
            int gen_param_count = LuaAPI.lua_gettop(L);
            
            // The branches accept only real Lua booleans. view:SetActive(true, false) takes this
            // branch and view:SetActive(true) takes the next one, while view:SetActive(1) or
            // view:SetActive(nil) matches neither and ends in the invalid-arguments error.
            if(gen_param_count == 3&& LuaTypes.LUA_TBOOLEAN == LuaAPI.lua_type(L, 2)&& LuaTypes.LUA_TBOOLEAN == LuaAPI.lua_type(L, 3)) 
            {
                Zero.TelnoLio.UI.GameLoadingView gen_to_be_invoked = (Zero.TelnoLio.UI.GameLoadingView)translator.FastGetCSObj(L, 1);
                bool gen_param_0 = LuaAPI.lua_toboolean(L, 2);
                bool gen_param_1 = LuaAPI.lua_toboolean(L, 3);
                
                gen_to_be_invoked.SetActive( gen_param_0, gen_param_1 );
            
            
                return 0;
            }
            if(gen_param_count == 2&& LuaTypes.LUA_TBOOLEAN == LuaAPI.lua_type(L, 2)) 
            {
                Zero.TelnoLio.UI.GameLoadingView gen_to_be_invoked = (Zero.TelnoLio.UI.GameLoadingView)translator.FastGetCSObj(L, 1);
                bool gen_param_0 = LuaAPI.lua_toboolean(L, 2);
                
                gen_to_be_invoked.SetActive( gen_param_0 );
            
            
                return 0;
            }
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
            return LuaAPI.luaL_error(L, "invalid arguments to Zero.ZeroEngine.UI.GameLoadingView.SetActive!");
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_IsShowNotice(RealStatePtr L)
        {
		    try {
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            		
			
            {
                Zero.TelnoLio.UI.GameLoadingView gen_to_be_invoked = (Zero.TelnoLio.UI.GameLoadingView)translator.FastGetCSObj(L, 1);
                
                    // The bool result is pushed as a Lua boolean, and the callback returns 1 so
                    // Lua receives exactly that value.
                    bool gen_ret = gen_to_be_invoked.IsShowNotice(  );
                    LuaAPI.lua_pushboolean(L, gen_ret);
            
            
            
                return 1;
            }
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_SetShowBG(RealStatePtr L)
        {
		    try {
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            		
			
            {
                Zero.TelnoLio.UI.GameLoadingView gen_to_be_invoked = (Zero.TelnoLio.UI.GameLoadingView)translator.FastGetCSObj(L, 1);
                // No type check is made. lua_toboolean yields false only for nil, false or an
                // absent slot, so view:SetShowBG(0) passes true.
                bool gen_param_0 = LuaAPI.lua_toboolean(L, 2);
                
                gen_to_be_invoked.SetShowBG( gen_param_0 );
            
            
                return 0;
            }
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_SetBGImgAlpha(RealStatePtr L)
        {
		    try {
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            		
			
            {
                Zero.TelnoLio.UI.GameLoadingView gen_to_be_invoked = (Zero.TelnoLio.UI.GameLoadingView)translator.FastGetCSObj(L, 1);
                // lua_tonumber yields 0 for a missing or non-numeric argument, so
                // view:SetBGImgAlpha() passes 0. The double is then narrowed to float.
                float gen_param_0 = (float)LuaAPI.lua_tonumber(L, 2);
                
                gen_to_be_invoked.SetBGImgAlpha( gen_param_0 );
            
            
                return 0;
            }
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_SetShowNoticeState(RealStatePtr L)
        {
		    try {
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            		
			
            {
                Zero.TelnoLio.UI.GameLoadingView gen_to_be_invoked = (Zero.TelnoLio.UI.GameLoadingView)translator.FastGetCSObj(L, 1);
                // As with SetShowBG, any value other than nil or false reads as true.
                bool gen_param_0 = LuaAPI.lua_toboolean(L, 2);
                
                gen_to_be_invoked.SetShowNoticeState( gen_param_0 );
            
            
                return 0;
            }
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_SetProgress(RealStatePtr L)
        {
		    try {
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            		
			
            // Four overloads are tried in order: string, number plus task type, number alone, and
            // number plus string. The first branch that matches wins.
            int gen_param_count = LuaAPI.lua_gettop(L);
            
            // A single nil or string argument takes the string overload. A numeric string such as
            // "50" has Lua type string, so it lands here rather than in the float branch.
            if(gen_param_count == 2&& (LuaAPI.lua_isnil(L, 2) || LuaTypes.LUA_TSTRING == LuaAPI.lua_type(L, 2))) 
            {
                Zero.TelnoLio.UI.GameLoadingView gen_to_be_invoked = (Zero.TelnoLio.UI.GameLoadingView)translator.FastGetCSObj(L, 1);
                string gen_param_0 = LuaAPI.lua_tostring(L, 2);
                
                gen_to_be_invoked.SetProgress( gen_param_0 );
            
            
                return 0;
            }
            // With two arguments and a number first, the task-type test runs before the string
            // test. The type of the third slot therefore picks between the enum overload and the
            // string overload.
            if(gen_param_count == 3&& LuaTypes.LUA_TNUMBER == LuaAPI.lua_type(L, 2)&& translator.Assignable<Zero.TelnoLio.UI.GameLoadingTaskType>(L, 3)) 
            {
                Zero.TelnoLio.UI.GameLoadingView gen_to_be_invoked = (Zero.TelnoLio.UI.GameLoadingView)translator.FastGetCSObj(L, 1);
                float gen_param_0 = (float)LuaAPI.lua_tonumber(L, 2);
                Zero.TelnoLio.UI.GameLoadingTaskType gen_param_1;translator.Get(L, 3, out gen_param_1);
                
                gen_to_be_invoked.SetProgress( gen_param_0, gen_param_1 );
            
            
                return 0;
            }
            // view:SetProgress(0.5) has count 2 and a number in slot 2, so it reaches this branch
            // and passes 0.5f.
            if(gen_param_count == 2&& LuaTypes.LUA_TNUMBER == LuaAPI.lua_type(L, 2)) 
            {
                Zero.TelnoLio.UI.GameLoadingView gen_to_be_invoked = (Zero.TelnoLio.UI.GameLoadingView)translator.FastGetCSObj(L, 1);
                float gen_param_0 = (float)LuaAPI.lua_tonumber(L, 2);
                
                gen_to_be_invoked.SetProgress( gen_param_0 );
            
            
                return 0;
            }
            // This is the last candidate. A number followed by nil or a string goes to the
            // float-and-string overload.
            if(gen_param_count == 3&& LuaTypes.LUA_TNUMBER == LuaAPI.lua_type(L, 2)&& (LuaAPI.lua_isnil(L, 3) || LuaTypes.LUA_TSTRING == LuaAPI.lua_type(L, 3))) 
            {
                Zero.TelnoLio.UI.GameLoadingView gen_to_be_invoked = (Zero.TelnoLio.UI.GameLoadingView)translator.FastGetCSObj(L, 1);
                float gen_param_0 = (float)LuaAPI.lua_tonumber(L, 2);
                string gen_param_1 = LuaAPI.lua_tostring(L, 3);
                
                gen_to_be_invoked.SetProgress( gen_param_0, gen_param_1 );
            
            
                return 0;
            }
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
            // view:SetProgress(true), or any count other than 2 or 3, falls through to this error.
            return LuaAPI.luaL_error(L, "invalid arguments to Zero.ZeroEngine.UI.GameLoadingView.SetProgress!");
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_SetNotice(RealStatePtr L)
        {
		    try {
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            		
			
            {
                Zero.TelnoLio.UI.GameLoadingView gen_to_be_invoked = (Zero.TelnoLio.UI.GameLoadingView)translator.FastGetCSObj(L, 1);
                // No type check is made. lua_tostring turns a number into its text, so
                // view:SetNotice(12) passes "12".
                string gen_param_0 = LuaAPI.lua_tostring(L, 2);
                
                gen_to_be_invoked.SetNotice( gen_param_0 );
            
            
                return 0;
            }
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_SetVersion(RealStatePtr L)
        {
		    try {
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            		
			
            {
                Zero.TelnoLio.UI.GameLoadingView gen_to_be_invoked = (Zero.TelnoLio.UI.GameLoadingView)translator.FastGetCSObj(L, 1);
                // It reads slot 2 the same way SetNotice does, with no count or type check.
                string gen_param_0 = LuaAPI.lua_tostring(L, 2);
                
                gen_to_be_invoked.SetVersion( gen_param_0 );
            
            
                return 0;
            }
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_SetTaskProg(RealStatePtr L)
        {
		    try {
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            		
			
            {
                Zero.TelnoLio.UI.GameLoadingView gen_to_be_invoked = (Zero.TelnoLio.UI.GameLoadingView)translator.FastGetCSObj(L, 1);
                // The task type is read from slot 2 by the translator. lua_tonumber turns a
                // missing slot 3 into 0.
                Zero.TelnoLio.UI.GameLoadingTaskType gen_param_0;translator.Get(L, 2, out gen_param_0);
                float gen_param_1 = (float)LuaAPI.lua_tonumber(L, 3);
                
                gen_to_be_invoked.SetTaskProg( gen_param_0, gen_param_1 );
            
            
                return 0;
            }
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_SmoothLoading(RealStatePtr L)
        {
		    try {
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            		
			
            {
                Zero.TelnoLio.UI.GameLoadingView gen_to_be_invoked = (Zero.TelnoLio.UI.GameLoadingView)translator.FastGetCSObj(L, 1);
                // After the task type, slots 3 to 5 are read as floats. Any that are missing or
                // non-numeric become 0.
                Zero.TelnoLio.UI.GameLoadingTaskType gen_param_0;translator.Get(L, 2, out gen_param_0);
                float gen_param_1 = (float)LuaAPI.lua_tonumber(L, 3);
                float gen_param_2 = (float)LuaAPI.lua_tonumber(L, 4);
                float gen_param_3 = (float)LuaAPI.lua_tonumber(L, 5);
                
                gen_to_be_invoked.SmoothLoading( gen_param_0, gen_param_1, gen_param_2, gen_param_3 );
            
            
                return 0;
            }
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_EndSmoothLoading(RealStatePtr L)
        {
		    try {
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            		
			
            {
                Zero.TelnoLio.UI.GameLoadingView gen_to_be_invoked = (Zero.TelnoLio.UI.GameLoadingView)translator.FastGetCSObj(L, 1);
                
                gen_to_be_invoked.EndSmoothLoading(  );
            
            
                return 0;
            }
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_DelayTimeChangeNotice(RealStatePtr L)
        {
		    try {
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            		
			
            {
                Zero.TelnoLio.UI.GameLoadingView gen_to_be_invoked = (Zero.TelnoLio.UI.GameLoadingView)translator.FastGetCSObj(L, 1);
                // The translator converts the value in slot 2 to string[], and the float in slot 3
                // becomes 0 if it is absent.
                string[] gen_param_0 = (string[])translator.GetObject(L, 2, typeof(string[]));
                float gen_param_1 = (float)LuaAPI.lua_tonumber(L, 3);
                
                gen_to_be_invoked.DelayTimeChangeNotice( gen_param_0, gen_param_1 );
            
            
                return 0;
            }
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_EndDelayTimeChange(RealStatePtr L)
        {
		    try {
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            		
			
            {
                Zero.TelnoLio.UI.GameLoadingView gen_to_be_invoked = (Zero.TelnoLio.UI.GameLoadingView)translator.FastGetCSObj(L, 1);
                
                gen_to_be_invoked.EndDelayTimeChange(  );
            
            
                return 0;
            }
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_SetAutoHideCallback(RealStatePtr L)
        {
		    try {
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            		
			
            {
                Zero.TelnoLio.UI.GameLoadingView gen_to_be_invoked = (Zero.TelnoLio.UI.GameLoadingView)translator.FastGetCSObj(L, 1);
                // The Lua value in slot 2 is wrapped as a System.Action, so calling the delegate
                // from C# runs the Lua function.
                System.Action gen_param_0 = translator.GetDelegate<System.Action>(L, 2);
                
                gen_to_be_invoked.SetAutoHideCallback( gen_param_0 );
            
            
                return 0;
            }
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_StopAll(RealStatePtr L)
        {
		    try {
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            		
			
            {
                Zero.TelnoLio.UI.GameLoadingView gen_to_be_invoked = (Zero.TelnoLio.UI.GameLoadingView)translator.FastGetCSObj(L, 1);
                
                gen_to_be_invoked.StopAll(  );
            
            
                return 0;
            }
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_Instance(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                // As a static getter, it reads no receiver from slot 1 and pushes the class-wide
                // Instance object.
                translator.Push(L, Zero.TelnoLio.UI.GameLoadingView.Instance);
			
			
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            // The return sits after the try because exactly one value has been pushed once the try
            // completes.
            return 1;
        }
		
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_progress(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Zero.TelnoLio.UI.GameLoadingView gen_to_be_invoked = (Zero.TelnoLio.UI.GameLoadingView)translator.FastGetCSObj(L, 1);
                // The value is pushed as a Lua number.
                LuaAPI.lua_pushnumber(L, gen_to_be_invoked.progress);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_gameObject(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Zero.TelnoLio.UI.GameLoadingView gen_to_be_invoked = (Zero.TelnoLio.UI.GameLoadingView)translator.FastGetCSObj(L, 1);
                translator.Push(L, gen_to_be_invoked.gameObject);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get___showSortIndex(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Zero.TelnoLio.UI.GameLoadingView gen_to_be_invoked = (Zero.TelnoLio.UI.GameLoadingView)translator.FastGetCSObj(L, 1);
                // The value is pushed as a Lua number; its matching setter is registered below.
                LuaAPI.lua_pushnumber(L, gen_to_be_invoked.__showSortIndex);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_isAutoShowHide(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Zero.TelnoLio.UI.GameLoadingView gen_to_be_invoked = (Zero.TelnoLio.UI.GameLoadingView)translator.FastGetCSObj(L, 1);
                // The value is pushed as a Lua boolean, and the isAutoShowHide setter below reads
                // it back with lua_toboolean.
                LuaAPI.lua_pushboolean(L, gen_to_be_invoked.isAutoShowHide);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_viewTransform(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Zero.TelnoLio.UI.GameLoadingView gen_to_be_invoked = (Zero.TelnoLio.UI.GameLoadingView)translator.FastGetCSObj(L, 1);
                // The translator pushes the object in its Lua form, so Lua receives a wrapped
                // object rather than a plain value.
                translator.Push(L, gen_to_be_invoked.viewTransform);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_delayDisapperTime(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Zero.TelnoLio.UI.GameLoadingView gen_to_be_invoked = (Zero.TelnoLio.UI.GameLoadingView)translator.FastGetCSObj(L, 1);
                LuaAPI.lua_pushnumber(L, gen_to_be_invoked.delayDisapperTime);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set___showSortIndex(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Zero.TelnoLio.UI.GameLoadingView gen_to_be_invoked = (Zero.TelnoLio.UI.GameLoadingView)translator.FastGetCSObj(L, 1);
                // The double from lua_tonumber is assigned without a cast, unlike the float cast
                // in the delayDisapperTime setter. A non-numeric value becomes 0.
                gen_to_be_invoked.__showSortIndex = LuaAPI.lua_tonumber(L, 2);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            // Setters push nothing, so they return 0.
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_isAutoShowHide(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Zero.TelnoLio.UI.GameLoadingView gen_to_be_invoked = (Zero.TelnoLio.UI.GameLoadingView)translator.FastGetCSObj(L, 1);
                // Assigning nil from Lua stores false, and any non-false value stores true.
                gen_to_be_invoked.isAutoShowHide = LuaAPI.lua_toboolean(L, 2);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_delayDisapperTime(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Zero.TelnoLio.UI.GameLoadingView gen_to_be_invoked = (Zero.TelnoLio.UI.GameLoadingView)translator.FastGetCSObj(L, 1);
                // The value is narrowed to float; a non-numeric value such as a table stores 0.
                gen_to_be_invoked.delayDisapperTime = (float)LuaAPI.lua_tonumber(L, 2);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
		
		
		
		
    }
}
