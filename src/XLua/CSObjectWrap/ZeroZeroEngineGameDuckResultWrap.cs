/*
 * Exposes the game type DuckResult to Lua scripts through xLua. __Register builds, for one Lua
 * state, a table of seven instance methods, nine read-only field getters and a class table whose
 * constructor is __CreateInstance. Each callback below is a native entry point: it finds the
 * ObjectTranslator for the calling state, reads the DuckResult receiver from stack slot 1,
 * converts the remaining slots to C# values, calls the matching member and pushes any result back.
 * A C# exception inside a callback is caught and raised as a Lua error instead of escaping into
 * native code. Lua can reach these members only after __Register has run for that state.
 */
using System;
using UnityEngine;
using XLua;
using RealStatePtr = System.IntPtr;
using LuaAPI = XLua.LuaDLL.Lua;

namespace XLua.CSObjectWrap
{
    using Utils = XLua.Utils;
    /// <summary>
    /// Static glue only: it holds no state of its own, and every callback works only on the Lua
    /// stack and the translator tied to that stack.
    /// </summary>
    public class ZeroZeroEngineGameDuckResultWrap
    {
        /// <summary>
        /// Registration must pair each Begin call with its End call, and the counts passed to the
        /// Begin calls describe the entries registered between them.
        /// </summary>
        public static void __Register(RealStatePtr L)
        {
			// Translators are kept per Lua state, so the lookup uses L rather than a shared
			// instance.
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			System.Type type = typeof(Zero.TelnoLio.Game.DuckResult);
			// The 7 and 9 match the method and getter registrations below, and the 0 setter count
			// means none of the nine fields can be assigned from Lua.
			Utils.BeginObjectRegister(type, L, translator, 0, 7, 9, 0, -1);
			
			// Each name is the key Lua scripts index on an instance, so renaming a string here
			// changes the script-facing API without changing the C# member.
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SetInfo", _m_SetInfo);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "GetLen", _m_GetLen);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "ReadyToWork", _m_ReadyToWork);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "OK", _m_OK);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "Combine", _m_Combine);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "Dispose", _m_Dispose);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "Del", _m_Del);
            
			// Getters run when Lua reads a field, for example obj.done, and each pushes exactly
			// one value.
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "param", _g_get_param);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "resType", _g_get_resType);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "ob", _g_get_ob);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "res_ob", _g_get_res_ob);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "duckMat", _g_get_duckMat);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "using_path", _g_get_using_path);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "index", _g_get_index);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "load", _g_get_load);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "done", _g_get_done);
            
			// The null arguments register no custom indexers, array indexers or base-type hooks,
			// so lookups fall back only to the tables built above.
			Utils.EndObjectRegister(type, L, translator, null, null,
			    null, null, null);

            // The class table gets one field and no static getters or setters, and
            // __CreateInstance becomes its constructor.
            Utils.BeginClassRegister(type, L, __CreateInstance, 1, 0, 0);
            
			Utils.EndClassRegister(type, L, translator);
        }

        /// <summary>
        /// The attribute marks the static method as callable from native code, which ahead-of-time
        /// compiled builds need for Lua to invoke it.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int __CreateInstance(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // A constructor call from Lua arrives with the class table itself in slot 1, so a
                // count of 1 means no user arguments were given; any extra argument skips this
                // branch.
                if(LuaAPI.lua_gettop(L) == 1)
                {
                    
                    Zero.TelnoLio.Game.DuckResult gen_ret = new Zero.TelnoLio.Game.DuckResult();
                    translator.Push(L, gen_ret);
                    return 1;
                }
            }
            catch(System.Exception gen_e) {
                // Concatenating the exception puts its full text, including the stack trace, into
                // the Lua error message.
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            // Reached only when the argument count did not match the parameterless constructor.
            return LuaAPI.luaL_error(L, "invalid arguments to Zero.ZeroEngine.Game.DuckResult constructor!");
            
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_SetInfo(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    // Slot 1 is the receiver, so Lua must call this with colon syntax,
			    // obj:SetInfo(...), for the cast to get a DuckResult.
			    Zero.TelnoLio.Game.DuckResult gen_to_be_invoked = (Zero.TelnoLio.Game.DuckResult)translator.FastGetCSObj(L, 1);
            
            
                
                {
                    // The count includes the receiver, so a call with N script arguments sees N +
                    // 1 here.
                    int __gen_param_count = LuaAPI.lua_gettop(L);
            
                // Overloads are tried from the longest form down: obj:SetInfo(a, b, 2, p) gives a
                // count of 5 and lands here, while obj:SetInfo(a, b, 2) gives 4 and falls to the
                // next check.
                if(__gen_param_count == 5&& (translator.Assignable<Zero.TelnoLio.Game.ILen>(L, 2)) && (translator.Assignable<Zero.TelnoLio.Game.ILoad>(L, 3)) && LuaTypes.LUA_TNUMBER == LuaAPI.lua_type(L, 4)&& translator.Assignable<System.Object>(L, 5)) 
                {
                    Zero.TelnoLio.Game.ILen _iLen = (Zero.TelnoLio.Game.ILen)translator.GetObject(L, 2, typeof(Zero.TelnoLio.Game.ILen));
                    Zero.TelnoLio.Game.ILoad _iLoad = (Zero.TelnoLio.Game.ILoad)translator.GetObject(L, 3, typeof(Zero.TelnoLio.Game.ILoad));
                    int _resType = LuaAPI.xlua_tointeger(L, 4);
                    System.Object _param = translator.GetObject(L, 5, typeof(System.Object));
                    
                        var gen_ret = gen_to_be_invoked.SetInfo( _iLen, _iLoad, _resType, _param );
                        translator.Push(L, gen_ret);
                    return 1;
                }
                // Slot 4 must hold a Lua number; a string there fails this check and every later
                // one, ending in the invalid-arguments error.
                if(__gen_param_count == 4&& (translator.Assignable<Zero.TelnoLio.Game.ILen>(L, 2)) && (translator.Assignable<Zero.TelnoLio.Game.ILoad>(L, 3)) && LuaTypes.LUA_TNUMBER == LuaAPI.lua_type(L, 4)) 
                {
                    Zero.TelnoLio.Game.ILen _iLen = (Zero.TelnoLio.Game.ILen)translator.GetObject(L, 2, typeof(Zero.TelnoLio.Game.ILen));
                    Zero.TelnoLio.Game.ILoad _iLoad = (Zero.TelnoLio.Game.ILoad)translator.GetObject(L, 3, typeof(Zero.TelnoLio.Game.ILoad));
                    int _resType = LuaAPI.xlua_tointeger(L, 4);
                    
                        var gen_ret = gen_to_be_invoked.SetInfo( _iLen, _iLoad, _resType );
                        translator.Push(L, gen_ret);
                    return 1;
                }
                // With only two script arguments the call uses the two-parameter SetInfo, leaving
                // resType and param to whatever defaults that overload applies.
                if(__gen_param_count == 3&& (translator.Assignable<Zero.TelnoLio.Game.ILen>(L, 2)) && (translator.Assignable<Zero.TelnoLio.Game.ILoad>(L, 3))) 
                {
                    Zero.TelnoLio.Game.ILen _iLen = (Zero.TelnoLio.Game.ILen)translator.GetObject(L, 2, typeof(Zero.TelnoLio.Game.ILen));
                    Zero.TelnoLio.Game.ILoad _iLoad = (Zero.TelnoLio.Game.ILoad)translator.GetObject(L, 3, typeof(Zero.TelnoLio.Game.ILoad));
                    
                        var gen_ret = gen_to_be_invoked.SetInfo( _iLen, _iLoad );
                        translator.Push(L, gen_ret);
                    return 1;
                }
                }
                
            }
            catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            // Reached when no branch matched, either from a wrong count or from a slot whose Lua
            // type does not fit.
            return LuaAPI.luaL_error(L, "invalid arguments to Zero.ZeroEngine.Game.DuckResult.SetInfo!");
            
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_GetLen(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    Zero.TelnoLio.Game.DuckResult gen_to_be_invoked = (Zero.TelnoLio.Game.DuckResult)translator.FastGetCSObj(L, 1);
                // Unlike SetInfo, neither the argument count nor the type of slot 2 is checked
                // before conversion.
                UnityEngine.Transform _transform = (UnityEngine.Transform)translator.GetObject(L, 2, typeof(UnityEngine.Transform));
                
                    var gen_ret = gen_to_be_invoked.GetLen( _transform );
                    // The result is pushed as a Lua number, so scripts receive it as a numeric
                    // value, not as a wrapped C# object.
                    LuaAPI.lua_pushnumber(L, gen_ret);
                return 1;
            }
            catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_ReadyToWork(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    Zero.TelnoLio.Game.DuckResult gen_to_be_invoked = (Zero.TelnoLio.Game.DuckResult)translator.FastGetCSObj(L, 1);
                // Slot 2 is read as an integer without first checking that it holds a number.
                int _index = LuaAPI.xlua_tointeger(L, 2);
                
                gen_to_be_invoked.ReadyToWork( _index );
                
                
                
                // Returning 0 tells Lua the call produced no values, so obj:ReadyToWork(i)
                // evaluates to nothing.
                return 0;
            }
            catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_OK(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    Zero.TelnoLio.Game.DuckResult gen_to_be_invoked = (Zero.TelnoLio.Game.DuckResult)translator.FastGetCSObj(L, 1);
            
                
                
                
                {
                    
                    // No argument count is checked, so any extra script arguments after the
                    // receiver are ignored.
                    gen_to_be_invoked.OK(  );
                    
                    
                    
                    return 0;
                }
                
            }
            catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_Combine(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    Zero.TelnoLio.Game.DuckResult gen_to_be_invoked = (Zero.TelnoLio.Game.DuckResult)translator.FastGetCSObj(L, 1);
            
                
                
                
                {
                    
                    // Like OK, this takes only the receiver and returns nothing to Lua.
                    gen_to_be_invoked.Combine(  );
                    
                    
                    
                    return 0;
                }
                
            }
            catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_Dispose(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    Zero.TelnoLio.Game.DuckResult gen_to_be_invoked = (Zero.TelnoLio.Game.DuckResult)translator.FastGetCSObj(L, 1);
            
                
                
                
                {
                    
                    // Calling Dispose from Lua does not remove the Lua reference, so the wrapper
                    // stays usable as an object for later calls.
                    gen_to_be_invoked.Dispose(  );
                    
                    
                    
                    return 0;
                }
                
            }
            catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_Del(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    Zero.TelnoLio.Game.DuckResult gen_to_be_invoked = (Zero.TelnoLio.Game.DuckResult)translator.FastGetCSObj(L, 1);
            
                
                
                
                {
                    
                    // Same shape as the other no-argument methods: any failure inside Del comes
                    // back to Lua as an error string.
                    gen_to_be_invoked.Del(  );
                    
                    
                    
                    return 0;
                }
                
            }
            catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_param(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    Zero.TelnoLio.Game.DuckResult gen_to_be_invoked = (Zero.TelnoLio.Game.DuckResult)translator.FastGetCSObj(L, 1);
                // param is typed as object, so PushAny picks the Lua representation from the
                // value's runtime type instead of a fixed one.
                translator.PushAny(L, gen_to_be_invoked.param);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_resType(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    Zero.TelnoLio.Game.DuckResult gen_to_be_invoked = (Zero.TelnoLio.Game.DuckResult)translator.FastGetCSObj(L, 1);
                // resType is pushed as a Lua integer, matching the integer read from slot 4 in the
                // longer SetInfo forms.
                LuaAPI.xlua_pushinteger(L, gen_to_be_invoked.resType);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_ob(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    Zero.TelnoLio.Game.DuckResult gen_to_be_invoked = (Zero.TelnoLio.Game.DuckResult)translator.FastGetCSObj(L, 1);
                // Push wraps the referenced object for Lua, so scripts can call its own registered
                // members through the result.
                translator.Push(L, gen_to_be_invoked.ob);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_res_ob(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    Zero.TelnoLio.Game.DuckResult gen_to_be_invoked = (Zero.TelnoLio.Game.DuckResult)translator.FastGetCSObj(L, 1);
                // Read the same way as ob: a wrapped reference, not a copy built on the Lua side.
                translator.Push(L, gen_to_be_invoked.res_ob);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_duckMat(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    Zero.TelnoLio.Game.DuckResult gen_to_be_invoked = (Zero.TelnoLio.Game.DuckResult)translator.FastGetCSObj(L, 1);
                // The field value goes through the translator's general Push, so how Lua sees it
                // depends on that type's own registration.
                translator.Push(L, gen_to_be_invoked.duckMat);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_using_path(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    Zero.TelnoLio.Game.DuckResult gen_to_be_invoked = (Zero.TelnoLio.Game.DuckResult)translator.FastGetCSObj(L, 1);
                // The path goes to Lua as a string value, so editing it in a script does not
                // change the C# field.
                LuaAPI.lua_pushstring(L, gen_to_be_invoked.using_path);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_index(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    Zero.TelnoLio.Game.DuckResult gen_to_be_invoked = (Zero.TelnoLio.Game.DuckResult)translator.FastGetCSObj(L, 1);
                // index is pushed as a Lua integer, the same form ReadyToWork reads from its
                // second slot.
                LuaAPI.xlua_pushinteger(L, gen_to_be_invoked.index);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_load(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    Zero.TelnoLio.Game.DuckResult gen_to_be_invoked = (Zero.TelnoLio.Game.DuckResult)translator.FastGetCSObj(L, 1);
                // load and done both reach Lua as true or false, so scripts can test them directly
                // in conditions.
                LuaAPI.lua_pushboolean(L, gen_to_be_invoked.load);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_done(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    Zero.TelnoLio.Game.DuckResult gen_to_be_invoked = (Zero.TelnoLio.Game.DuckResult)translator.FastGetCSObj(L, 1);
                LuaAPI.lua_pushboolean(L, gen_to_be_invoked.done);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            // The single return value tells Lua one result was pushed for the field read.
            return 1;
        }
    }
}
