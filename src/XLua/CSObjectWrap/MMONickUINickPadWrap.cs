/*
 * Exposes MMO.NickUI.NickPad to Lua through xLua. __Register binds eighteen instance methods, a
 * getter for visible, setters for scale, pos and visible, and a class table holding the static Gen
 * and a constructor stub that always raises an error. Each callback finds the ObjectTranslator for
 * the Lua state, takes the NickPad from stack slot 1 and its arguments from slot 2 onward, calls
 * the matching C# member, and returns how many values it pushed. Every C# exception is caught and
 * becomes a Lua error carrying the exception text, so a failing C# call shows up in Lua as a
 * failed call. Crash and SetShow choose an overload from the argument count and types; the other
 * methods read their slots without count or type checks.
 */
using System;
using UnityEngine;
using XLua;
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;

namespace XLua.CSObjectWrap
{
    /// <summary>
    /// Holds only static callbacks and keeps no state between calls, so each call looks up its
    /// translator again from the pool by the state pointer.
    /// </summary>
    public class MMONickUINickPadWrap
    {
        /// <summary>
        /// Binds each callback below to its Lua name; a callback that is not registered here cannot
        /// be reached from Lua even though it exists.
        /// </summary>
        public static void __Register(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);

            System.Type type = typeof(MMO.NickUI.NickPad);
            // The counts 18, 1 and 3 line up with the eighteen methods, one getter and three
            // setters registered below.
            Utils.BeginObjectRegister(type, L, translator, 0, 18, 1, 3, -1);


            Utils.RegisterFunc(L, Utils.METHOD_IDX, "SetInfo", _m_SetInfo);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "GetLen", _m_GetLen);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "OK", _m_OK);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "Crash", _m_Crash);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "Del", _m_Del);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "Destroy", _m_Destroy);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "BindSCV", _m_BindSCV);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "SetShow", _m_SetShow);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "BloodIndex", _m_BloodIndex);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "SetBlood", _m_SetBlood);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "SetText", _m_SetText);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "SetText2", _m_SetText2);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "SetRealm", _m_SetRealm);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "SetIcon", _m_SetIcon);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "SetIcon1", _m_SetIcon1);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "SetEffect", _m_SetEffect);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "SetCloud", _m_SetCloud);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "Update", _m_Update);


            // Only visible gets a getter; scale and pos are given setters alone, so this wrapper
            // lets Lua write them but offers no read for them.
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "visible", _g_get_visible);

            Utils.RegisterFunc(L, Utils.SETTER_IDX, "scale", _s_set_scale);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "pos", _s_set_pos);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "visible", _s_set_visible);

            Utils.EndObjectRegister(type, L, translator, null, null,
                null, null, null);

            // The class table carries the static Gen; __CreateInstance is given as the creator, so
            // calling the type itself from Lua reaches the error in that method.
            Utils.BeginClassRegister(type, L, __CreateInstance, 2, 0, 0);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "Gen", _m_Gen_xlua_st_);

            Utils.EndClassRegister(type, L, translator);
        }

        /// <summary>
        /// MonoPInvokeCallback marks the method as callable from native Lua; every callback here
        /// has the lua_CSFunction shape, taking the state and returning the number of results
        /// pushed.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int __CreateInstance(RealStatePtr L)
        {
            // Returning luaL_error follows the Lua C idiom: the call raises the error, and the int
            // return only fits the callback signature.
            return LuaAPI.luaL_error(L, "MMO.NickUI.NickPad does not have a constructor!");
        }
		
		
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_Gen_xlua_st_(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
            try {
                
			    // Reads the type without a type check, so a non-number argument is converted by
			    // xLua's integer rules instead of being rejected.
			    int type = LuaAPI.xlua_tointeger(L, 1);
				
                    
					// The result is declared BaseNickPad, not NickPad, and goes to Lua through
					// PushAny, which chooses how to push from the object itself instead of from
					// the declared type.
					MMO.NickUI.BaseNickPad __cl_gen_ret_ = MMO.NickUI.NickPad.Gen( type );
                    translator.PushAny(L, __cl_gen_ret_);
                    
			    
			    
                // One value was pushed, so the Lua call yields one result.
                return 1;
            } catch(Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
        
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_SetInfo(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
    			
    			
				// The receiver is fetched without a type check; if slot 1 holds some other object
				// the cast throws, and the catch below reports it as a Lua error.
				MMO.NickUI.NickPad __cl_gen_to_be_invoked = (MMO.NickUI.NickPad)translator.FastGetCSObj(L, 1);
			    // Slot 2 is converted by the translator to a Transform and passed on as it comes
			    // back.
			    UnityEngine.Transform tr = (UnityEngine.Transform)translator.GetObject(L, 2, typeof(UnityEngine.Transform));
				
                    
					MMO.NickUI.BaseNickPad __cl_gen_ret_ = __cl_gen_to_be_invoked.SetInfo( tr );
                    // SetInfo hands back a BaseNickPad, which is pushed the same way as the result
                    // of Gen.
                    translator.PushAny(L, __cl_gen_ret_);
                    
			    
			    
                
                
                
                return 1;
            } catch(Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_GetLen(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
    			
    			
				MMO.NickUI.NickPad __cl_gen_to_be_invoked = (MMO.NickUI.NickPad)translator.FastGetCSObj(L, 1);
			    UnityEngine.Transform tr = (UnityEngine.Transform)translator.GetObject(L, 2, typeof(UnityEngine.Transform));
				
                    
					float __cl_gen_ret_ = __cl_gen_to_be_invoked.GetLen( tr );
                    // The float result widens to the double that lua_pushnumber takes, so Lua gets
                    // the same value as a number.
                    LuaAPI.lua_pushnumber(L, __cl_gen_ret_);
                    
			    
			    
                
                
                
                return 1;
            } catch(Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_OK(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
    			
    			
				MMO.NickUI.NickPad __cl_gen_to_be_invoked = (MMO.NickUI.NickPad)translator.FastGetCSObj(L, 1);
                
                
                
                    
					// OK takes no arguments; slots past 1 are never looked at, so extra Lua
					// arguments are ignored.
					__cl_gen_to_be_invoked.OK(  );
                    
                
                
                
                // Zero results, so the Lua call returns nothing.
                return 0;
            } catch(Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_Crash(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
    			
    			
				MMO.NickUI.NickPad __cl_gen_to_be_invoked = (MMO.NickUI.NickPad)translator.FastGetCSObj(L, 1);
            
            
            
                
                {
                    // The overload is chosen by argument count because Crash is reachable with or
                    // without a log. Slot 1 is the instance, so 1 means no log and 2 means one
                    // log.
                    int __gen_param_count = LuaAPI.lua_gettop(L);
                
                    // A nil in slot 2 is accepted as well as a string, so pad:Crash(nil) takes
                    // this branch and not the error path.
                    if(__gen_param_count == 2&& (LuaAPI.lua_isnil(L, 2) || LuaAPI.lua_type(L, 2) == LuaTypes.LUA_TSTRING))
                    {
                        string log = LuaAPI.lua_tostring(L, 2);
                        
                        __cl_gen_to_be_invoked.Crash( log );
                        
                        
                        
                        return 0;
                    }
                    if(__gen_param_count == 1)
                    {
                        
                        // Calling with the instance alone passes an empty string as the log.
                        __cl_gen_to_be_invoked.Crash( "" );
                        
                        
                        
                        return 0;
                    }
                    
                }
                
            } catch(Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
            
            // Reached only when neither branch matched, for example three arguments or a number as
            // the log. No Crash call is made in that case.
            return LuaAPI.luaL_error(L, "invalid arguments to MMO.NickUI.NickPad.Crash!");
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_Del(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
    			
    			
				MMO.NickUI.NickPad __cl_gen_to_be_invoked = (MMO.NickUI.NickPad)translator.FastGetCSObj(L, 1);
                
                
                
                    
					// Same shape as OK: only the receiver is read, and nothing is pushed.
					__cl_gen_to_be_invoked.Del(  );
                    
                
                
                
                return 0;
            } catch(Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_Destroy(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
    			
    			
				MMO.NickUI.NickPad __cl_gen_to_be_invoked = (MMO.NickUI.NickPad)translator.FastGetCSObj(L, 1);
                
                
                
                    
					// Same shape as OK: only the receiver is read, and nothing is pushed.
					__cl_gen_to_be_invoked.Destroy(  );
                    
                
                
                
                return 0;
            } catch(Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_BindSCV(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
    			
    			
				MMO.NickUI.NickPad __cl_gen_to_be_invoked = (MMO.NickUI.NickPad)translator.FastGetCSObj(L, 1);
            
            
            
                {
                    // There is no argument count check, so slot 2 is read whatever the count is.
                    MMO.SC.SCV scv = (MMO.SC.SCV)translator.GetObject(L, 2, typeof(MMO.SC.SCV));
                    
                    __cl_gen_to_be_invoked.BindSCV( scv );
                    
                    
                    
                    return 0;
                }
                
            } catch(Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_SetShow(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
    			
    			
				MMO.NickUI.NickPad __cl_gen_to_be_invoked = (MMO.NickUI.NickPad)translator.FastGetCSObj(L, 1);
            
            
            
                
                {
                    int __gen_param_count = LuaAPI.lua_gettop(L);
                
                    // First overload: exactly three slots, a number then a boolean. pad:SetShow(2,
                    // true) gives a top of 3 with a number in slot 2 and a boolean in slot 3, so
                    // it calls SetShow(2, true); a numeric string such as '2' is a string type and
                    // fails the test.
                    if(__gen_param_count == 3&& LuaTypes.LUA_TNUMBER == LuaAPI.lua_type(L, 2) && LuaTypes.LUA_TBOOLEAN == LuaAPI.lua_type(L, 3))
                    {
                        int index = LuaAPI.xlua_tointeger(L, 2);
                        bool show = LuaAPI.lua_toboolean(L, 3);
                        
                        __cl_gen_to_be_invoked.SetShow( index, show );
                        
                        
                        
                        return 0;
                    }
                    // Second overload: exactly two slots, with slot 2 taken only if the translator
                    // reports it assignable to bool[].
                    if(__gen_param_count == 2&& translator.Assignable<bool[]>(L, 2))
                    {
                        bool[] show = (bool[])translator.GetObject(L, 2, typeof(bool[]));
                        
                        __cl_gen_to_be_invoked.SetShow( show );
                        
                        
                        
                        return 0;
                    }
                    
                }
                
            } catch(Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
            
            // Reached when neither overload matches. For example, pad:SetShow(1) has two slots but
            // no bool[], and pad:SetShow(1, nil) has three slots but no boolean in slot 3.
            return LuaAPI.luaL_error(L, "invalid arguments to MMO.NickUI.NickPad.SetShow!");
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_BloodIndex(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
    			
    			
				MMO.NickUI.NickPad __cl_gen_to_be_invoked = (MMO.NickUI.NickPad)translator.FastGetCSObj(L, 1);
            
            
            
                {
                    // The index is read as an integer from slot 2 with no type or count check.
                    int index = LuaAPI.xlua_tointeger(L, 2);
                    
                    __cl_gen_to_be_invoked.BloodIndex( index );
                    
                    
                    
                    return 0;
                }
                
            } catch(Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_SetBlood(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
    			
    			
				MMO.NickUI.NickPad __cl_gen_to_be_invoked = (MMO.NickUI.NickPad)translator.FastGetCSObj(L, 1);
            
            
            
                {
                    // lua_tonumber yields 0 for a value that is not a number or numeric string.
                    // pad:SetBlood(0.5) therefore reads rate 0.5 and time 0, and both are narrowed
                    // from double to float.
                    float rate = (float)LuaAPI.lua_tonumber(L, 2);
                    float time = (float)LuaAPI.lua_tonumber(L, 3);
                    
                    __cl_gen_to_be_invoked.SetBlood( rate, time );
                    
                    
                    
                    return 0;
                }
                
            } catch(Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_SetText(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
    			
    			
				MMO.NickUI.NickPad __cl_gen_to_be_invoked = (MMO.NickUI.NickPad)translator.FastGetCSObj(L, 1);
            
            
            
                {
                    // As the Lua C API does, a number in slot 2 comes back in its string form, so
                    // pad:SetText(5) passes "5".
                    string text = LuaAPI.lua_tostring(L, 2);
                    
                    __cl_gen_to_be_invoked.SetText( text );
                    
                    
                    
                    return 0;
                }
                
            } catch(Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_SetText2(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
    			
    			
				MMO.NickUI.NickPad __cl_gen_to_be_invoked = (MMO.NickUI.NickPad)translator.FastGetCSObj(L, 1);
            
            
            
                {
                    // Read the same way as SetText; the only difference is which C# method
                    // receives the text.
                    string text = LuaAPI.lua_tostring(L, 2);
                    
                    __cl_gen_to_be_invoked.SetText2( text );
                    
                    
                    
                    return 0;
                }
                
            } catch(Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_SetRealm(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
    			
    			
				MMO.NickUI.NickPad __cl_gen_to_be_invoked = (MMO.NickUI.NickPad)translator.FastGetCSObj(L, 1);
            
            
            
                {
                    // Atlas and icon are read as integers from slots 2 and 3 without type checks.
                    int realmAtlas = LuaAPI.xlua_tointeger(L, 2);
                    int realmIcon = LuaAPI.xlua_tointeger(L, 3);
                    // The scale is narrowed from double to float like the other float parameters.
                    float scale = (float)LuaAPI.lua_tonumber(L, 4);
                    
                    __cl_gen_to_be_invoked.SetRealm( realmAtlas, realmIcon, scale );
                    
                    
                    
                    return 0;
                }
                
            } catch(Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_SetIcon(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
    			
    			
				MMO.NickUI.NickPad __cl_gen_to_be_invoked = (MMO.NickUI.NickPad)translator.FastGetCSObj(L, 1);
            
            
            
                {
                    int atlasIndex = LuaAPI.xlua_tointeger(L, 2);
                    int iconIndex = LuaAPI.xlua_tointeger(L, 3);
                    // Same layout as SetRealm: two integer indices from slots 2 and 3, then a
                    // scale from slot 4.
                    float scale = (float)LuaAPI.lua_tonumber(L, 4);
                    
                    __cl_gen_to_be_invoked.SetIcon( atlasIndex, iconIndex, scale );
                    
                    
                    
                    return 0;
                }
                
            } catch(Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_SetIcon1(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
    			
    			
				MMO.NickUI.NickPad __cl_gen_to_be_invoked = (MMO.NickUI.NickPad)translator.FastGetCSObj(L, 1);
            
            
            
                {
                    // The reads match SetIcon exactly; only the C# method called differs.
                    int atlasIndex = LuaAPI.xlua_tointeger(L, 2);
                    int iconIndex = LuaAPI.xlua_tointeger(L, 3);
                    float scale = (float)LuaAPI.lua_tonumber(L, 4);
                    
                    __cl_gen_to_be_invoked.SetIcon1( atlasIndex, iconIndex, scale );
                    
                    
                    
                    return 0;
                }
                
            } catch(Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_SetEffect(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
    			
    			
				MMO.NickUI.NickPad __cl_gen_to_be_invoked = (MMO.NickUI.NickPad)translator.FastGetCSObj(L, 1);
            
            
            
                {
                    // One integer from slot 2; a missing argument is not detected here.
                    int effectIndex = LuaAPI.xlua_tointeger(L, 2);
                    
                    __cl_gen_to_be_invoked.SetEffect( effectIndex );
                    
                    
                    
                    return 0;
                }
                
            } catch(Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_SetCloud(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
    			
    			
				MMO.NickUI.NickPad __cl_gen_to_be_invoked = (MMO.NickUI.NickPad)translator.FastGetCSObj(L, 1);
            
            
            
                {
                    string txt = LuaAPI.lua_tostring(L, 2);
                    // The time in slot 3 reads as 0 through lua_tonumber when it is absent or not
                    // numeric, so pad:SetCloud("t") passes time 0.
                    float time = (float)LuaAPI.lua_tonumber(L, 3);
                    
                    __cl_gen_to_be_invoked.SetCloud( txt, time );
                    
                    
                    
                    return 0;
                }
                
            } catch(Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_Update(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
    			
    			
				MMO.NickUI.NickPad __cl_gen_to_be_invoked = (MMO.NickUI.NickPad)translator.FastGetCSObj(L, 1);
            
            
            
                {
                    // The delta time and both cameras are passed in from Lua each call. Camera slots
                    // hold the world camera and the UI camera in that order.
                    float deltaTime = (float)LuaAPI.lua_tonumber(L, 2);
                    UnityEngine.Camera main = (UnityEngine.Camera)translator.GetObject(L, 3, typeof(UnityEngine.Camera));
                    // Both camera slots are converted with the same Camera type, so passing them
                    // in swapped order is not detected here.
                    UnityEngine.Camera ui = (UnityEngine.Camera)translator.GetObject(L, 4, typeof(UnityEngine.Camera));
                    
                    __cl_gen_to_be_invoked.Update( deltaTime, main, ui );
                    
                    
                    
                    return 0;
                }
                
            } catch(Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
        
        
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_visible(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                
			    MMO.NickUI.NickPad gen_to_be_invoked = (MMO.NickUI.NickPad)translator.FastGetCSObj(L, 1);
                // Pushes the current flag as a Lua boolean; the single result is returned after
                // the try.
                LuaAPI.lua_pushboolean(L, gen_to_be_invoked.visible);
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_scale(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                
			    MMO.NickUI.NickPad gen_to_be_invoked = (MMO.NickUI.NickPad)translator.FastGetCSObj(L, 1);
                // A numeric string converts, so pad.scale = "2" sets 2, while a non-numeric value
                // reads as 0 through lua_tonumber.
                gen_to_be_invoked.scale = (float)LuaAPI.lua_tonumber(L, 2);
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_pos(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                
			    MMO.NickUI.NickPad gen_to_be_invoked = (MMO.NickUI.NickPad)translator.FastGetCSObj(L, 1);
                // The translator fills a Vector3 from slot 2 through an out parameter, and pos is
                // then assigned as one whole value.
                UnityEngine.Vector3 gen_value;translator.Get(L, 2, out gen_value);
				gen_to_be_invoked.pos = gen_value;
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_visible(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                
			    MMO.NickUI.NickPad gen_to_be_invoked = (MMO.NickUI.NickPad)translator.FastGetCSObj(L, 1);
                // Lua truthiness applies: only nil and false give false, so pad.visible = 0 sets
                // true.
                gen_to_be_invoked.visible = LuaAPI.lua_toboolean(L, 2);
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
    }
}
