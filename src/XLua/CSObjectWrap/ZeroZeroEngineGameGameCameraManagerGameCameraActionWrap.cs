/*
 * Exposes the C# type Zero.TelnoLio.Game.GameCameraManager.GameCameraAction to Lua through xLua.
 * __Register installs one getter and one setter per field, plus a constructor; every other method
 * is a native callback that Lua calls when a script reads, writes or constructs one of these
 * objects. Each callback finds the ObjectTranslator for the calling Lua state and takes the
 * wrapped object from stack slot 1. A getter then pushes the field and returns one result, while a
 * setter converts slot 2, stores it and returns none. Any exception inside a callback is turned
 * into a Lua error instead of escaping into native code.
 */
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;
using LuaCSFunction = XLua.LuaDLL.lua_CSFunction;

using System;
using XLua;


namespace XLua.CSObjectWrap
{
    /// <summary>
    /// Holds only static members and keeps no state between calls, so every callback fetches the
    /// translator from the pool again using the Lua state it was given.
    /// </summary>
    public class ZeroZeroEngineGameGameCameraManagerGameCameraActionWrap
    {
        /// <summary>
        /// Must run for a Lua state before scripts use the type there; object-level registration
        /// has to be opened, filled and closed before class-level registration begins, because the
        /// RegisterFunc calls work on the tables that BeginObjectRegister has just set up.
        /// </summary>
        public static void __Register(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            System.Type type = typeof(Zero.TelnoLio.Game.GameCameraManager.GameCameraAction);
			// The four trailing counts size the tables being built: no metamethods, no methods, 22
			// getters and 22 setters, which matches the 22 names registered under each index
			// below; adding a field here means raising both counts.
			Utils.BeginObjectRegister(type, L, translator, 0, 0, 22, 22);
			
			
			// Each string is the exact key Lua scripts use, so obj.in_time in Lua reaches
			// _g_get_in_time; renaming a C# field means changing this key and the accessor body
			// together, or scripts using the old key will no longer reach the field.
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "controlType", _g_get_controlType);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "change_offset", _g_get_change_offset);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "change_ver", _g_get_change_ver);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "change_hor", _g_get_change_hor);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "change_rot", _g_get_change_rot);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "change_fov", _g_get_change_fov);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "in_time", _g_get_in_time);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "hold_time", _g_get_hold_time);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "out_time", _g_get_out_time);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "state", _g_get_state);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "fromOffset", _g_get_fromOffset);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "fromVer", _g_get_fromVer);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "fromHor", _g_get_fromHor);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "fromRot", _g_get_fromRot);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "fromFov", _g_get_fromFov);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "fromLen", _g_get_fromLen);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "toOffset", _g_get_toOffset);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "toVer", _g_get_toVer);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "toHor", _g_get_toHor);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "toRot", _g_get_toRot);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "toFov", _g_get_toFov);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "toLen", _g_get_toLen);
            
			// Setters mirror the getters one for one with the same 22 keys, so every field listed
			// is both readable and writable from Lua.
			Utils.RegisterFunc(L, Utils.SETTER_IDX, "controlType", _s_set_controlType);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "change_offset", _s_set_change_offset);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "change_ver", _s_set_change_ver);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "change_hor", _s_set_change_hor);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "change_rot", _s_set_change_rot);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "change_fov", _s_set_change_fov);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "in_time", _s_set_in_time);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "hold_time", _s_set_hold_time);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "out_time", _s_set_out_time);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "state", _s_set_state);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "fromOffset", _s_set_fromOffset);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "fromVer", _s_set_fromVer);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "fromHor", _s_set_fromHor);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "fromRot", _s_set_fromRot);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "fromFov", _s_set_fromFov);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "fromLen", _s_set_fromLen);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "toOffset", _s_set_toOffset);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "toVer", _s_set_toVer);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "toHor", _s_set_toHor);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "toRot", _s_set_toRot);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "toFov", _s_set_toFov);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "toLen", _s_set_toLen);
            
			
			
			// Closes the object registration opened above; the five nulls pass no extra indexer,
			// array-indexer or base-type hooks, so field access from Lua goes through the getter
			// and setter tables filled above.
			Utils.EndObjectRegister(type, L, translator, null, null,
			    null, null, null);

			// Opens the class table with __CreateInstance as the constructor callback; the two
			// zero counts mean no static getters or setters are registered between this call and
			// EndClassRegister.
			Utils.BeginClassRegister(type, L, __CreateInstance, 1, 0, 0);
			
			
            
			
			// Must follow BeginClassRegister for the same type and state; nothing is added to the
			// class table in between, so the only class-level behaviour Lua gets is construction.
			Utils.EndClassRegister(type, L, translator);
        }

        
        /// <summary>
        /// Backs the Lua constructor call; only the parameterless C# constructor is reachable, and
        /// the stack check decides between building an object and reporting bad arguments.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int __CreateInstance(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                // Calling the class with no arguments leaves only the class table on the stack, so
                // the top is 1; a call such as Class(5) makes the top 2, skips this branch and
                // ends in the invalid-arguments error below.
                if(LuaAPI.lua_gettop(L) == 1)
                {
                    
                    Zero.TelnoLio.Game.GameCameraManager.GameCameraAction gen_ret = new Zero.TelnoLio.Game.GameCameraManager.GameCameraAction();
                    // Pushes the new object so Lua receives a handle to it; returning 1 tells Lua
                    // exactly one result sits on the stack.
                    translator.Push(L, gen_ret);
                    return 1;
                }
                
            }
            catch (System.Exception gen_e) {
                // luaL_error raises a Lua error whose text is the prefix followed by the
                // exception's full ToString output, including its type, message and stack trace.
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            // Reached only when the argument count is wrong, since every successful construction
            // has already returned above.
            return LuaAPI.luaL_error(L, "invalid arguments to Zero.ZeroEngine.Game.GameCameraManager.GameCameraAction constructor!");
            
        }
        
        /// <summary>
        /// Reads controlType from the object in slot 1 and pushes it as a Lua integer; the setter
        /// stores whatever xlua_tointeger returns, so a value written from Lua reads back
        /// unchanged.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_controlType(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // FastGetCSObj fetches the C# object behind slot 1; if slot 1 holds some other
                // type the cast throws, and the catch below turns that into a Lua error.
                Zero.TelnoLio.Game.GameCameraManager.GameCameraAction gen_to_be_invoked = (Zero.TelnoLio.Game.GameCameraManager.GameCameraAction)translator.FastGetCSObj(L, 1);
                LuaAPI.xlua_pushinteger(L, gen_to_be_invoked.controlType);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            // One pushed value is the whole result of the field read.
            return 1;
        }
        
        /// <summary>
        /// Vector3 is a struct, so Lua receives a copy; changing x on that copy in Lua leaves the
        /// action untouched, and the whole vector has to be assigned back through the change_offset
        /// setter.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_change_offset(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Zero.TelnoLio.Game.GameCameraManager.GameCameraAction gen_to_be_invoked = (Zero.TelnoLio.Game.GameCameraManager.GameCameraAction)translator.FastGetCSObj(L, 1);
                translator.PushUnityEngineVector3(L, gen_to_be_invoked.change_offset);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        /// <summary>
        /// lua_pushnumber widens the float to a Lua number exactly, so a field holding 0.1f reads
        /// back in Lua as 0.100000001490116 rather than 0.1.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_change_ver(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Zero.TelnoLio.Game.GameCameraManager.GameCameraAction gen_to_be_invoked = (Zero.TelnoLio.Game.GameCameraManager.GameCameraAction)translator.FastGetCSObj(L, 1);
                LuaAPI.lua_pushnumber(L, gen_to_be_invoked.change_ver);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        /// <summary>
        /// Like the other float fields, the value is widened on the way out, so a Lua test such as
        /// obj.change_hor == 0.3 is false after storing 0.3, because the float nearest 0.3 differs
        /// from the double 0.3.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_change_hor(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Zero.TelnoLio.Game.GameCameraManager.GameCameraAction gen_to_be_invoked = (Zero.TelnoLio.Game.GameCameraManager.GameCameraAction)translator.FastGetCSObj(L, 1);
                LuaAPI.lua_pushnumber(L, gen_to_be_invoked.change_hor);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        /// <summary>
        /// The field is read at call time, so each Lua access sees the current C# value; nothing is
        /// cached on the Lua side between reads.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_change_rot(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Zero.TelnoLio.Game.GameCameraManager.GameCameraAction gen_to_be_invoked = (Zero.TelnoLio.Game.GameCameraManager.GameCameraAction)translator.FastGetCSObj(L, 1);
                LuaAPI.lua_pushnumber(L, gen_to_be_invoked.change_rot);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        /// <summary>
        /// Only pushes and never writes, so reading change_fov any number of times or in any order
        /// leaves the object as it was.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_change_fov(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Zero.TelnoLio.Game.GameCameraManager.GameCameraAction gen_to_be_invoked = (Zero.TelnoLio.Game.GameCameraManager.GameCameraAction)translator.FastGetCSObj(L, 1);
                LuaAPI.lua_pushnumber(L, gen_to_be_invoked.change_fov);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        /// <summary>
        /// in_time is pushed as a plain number with no unit conversion; whatever scale the C# side
        /// keeps is what Lua sees.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_in_time(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Zero.TelnoLio.Game.GameCameraManager.GameCameraAction gen_to_be_invoked = (Zero.TelnoLio.Game.GameCameraManager.GameCameraAction)translator.FastGetCSObj(L, 1);
                LuaAPI.lua_pushnumber(L, gen_to_be_invoked.in_time);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        /// <summary>
        /// Same float-to-number path as in_time; a negative or zero value stored earlier through
        /// the setter comes back as stored.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_hold_time(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Zero.TelnoLio.Game.GameCameraManager.GameCameraAction gen_to_be_invoked = (Zero.TelnoLio.Game.GameCameraManager.GameCameraAction)translator.FastGetCSObj(L, 1);
                LuaAPI.lua_pushnumber(L, gen_to_be_invoked.hold_time);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        /// <summary>
        /// Completes the three time fields; any exception, such as a failed cast of slot 1, returns
        /// through luaL_error instead of a value.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_out_time(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Zero.TelnoLio.Game.GameCameraManager.GameCameraAction gen_to_be_invoked = (Zero.TelnoLio.Game.GameCameraManager.GameCameraAction)translator.FastGetCSObj(L, 1);
                LuaAPI.lua_pushnumber(L, gen_to_be_invoked.out_time);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        /// <summary>
        /// Pushes state as a Lua integer; since the state setter casts to byte, any value written
        /// from Lua reads back within 0 to 255.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_state(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Zero.TelnoLio.Game.GameCameraManager.GameCameraAction gen_to_be_invoked = (Zero.TelnoLio.Game.GameCameraManager.GameCameraAction)translator.FastGetCSObj(L, 1);
                LuaAPI.xlua_pushinteger(L, gen_to_be_invoked.state);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        /// <summary>
        /// Returns a copy of fromOffset for the same struct reason as change_offset; the Lua value
        /// does not track later changes to the C# field.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_fromOffset(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Zero.TelnoLio.Game.GameCameraManager.GameCameraAction gen_to_be_invoked = (Zero.TelnoLio.Game.GameCameraManager.GameCameraAction)translator.FastGetCSObj(L, 1);
                translator.PushUnityEngineVector3(L, gen_to_be_invoked.fromOffset);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        /// <summary>
        /// Float pushed as a Lua number; the float-to-double widening adds no error, so the Lua
        /// value equals the stored float exactly.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_fromVer(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Zero.TelnoLio.Game.GameCameraManager.GameCameraAction gen_to_be_invoked = (Zero.TelnoLio.Game.GameCameraManager.GameCameraAction)translator.FastGetCSObj(L, 1);
                LuaAPI.lua_pushnumber(L, gen_to_be_invoked.fromVer);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        /// <summary>
        /// Read-only access to fromHor; the value on the Lua stack is independent of the object
        /// once pushed.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_fromHor(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Zero.TelnoLio.Game.GameCameraManager.GameCameraAction gen_to_be_invoked = (Zero.TelnoLio.Game.GameCameraManager.GameCameraAction)translator.FastGetCSObj(L, 1);
                LuaAPI.lua_pushnumber(L, gen_to_be_invoked.fromHor);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        /// <summary>
        /// Pushes fromRot as stored; this wrapper applies no wrapping or normalisation of the
        /// number, so 720 reads as 720.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_fromRot(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Zero.TelnoLio.Game.GameCameraManager.GameCameraAction gen_to_be_invoked = (Zero.TelnoLio.Game.GameCameraManager.GameCameraAction)translator.FastGetCSObj(L, 1);
                LuaAPI.lua_pushnumber(L, gen_to_be_invoked.fromRot);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        /// <summary>
        /// fromFov is pushed unmodified; any range limits would have to come from whatever code
        /// writes the field.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_fromFov(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Zero.TelnoLio.Game.GameCameraManager.GameCameraAction gen_to_be_invoked = (Zero.TelnoLio.Game.GameCameraManager.GameCameraAction)translator.FastGetCSObj(L, 1);
                LuaAPI.lua_pushnumber(L, gen_to_be_invoked.fromFov);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        /// <summary>
        /// fromLen follows the same float path; reading it does not depend on any other field being
        /// set first.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_fromLen(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Zero.TelnoLio.Game.GameCameraManager.GameCameraAction gen_to_be_invoked = (Zero.TelnoLio.Game.GameCameraManager.GameCameraAction)translator.FastGetCSObj(L, 1);
                LuaAPI.lua_pushnumber(L, gen_to_be_invoked.fromLen);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        /// <summary>
        /// Copy of toOffset; to change one component from Lua, read it, modify the copy, then
        /// assign it back through the toOffset setter.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_toOffset(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Zero.TelnoLio.Game.GameCameraManager.GameCameraAction gen_to_be_invoked = (Zero.TelnoLio.Game.GameCameraManager.GameCameraAction)translator.FastGetCSObj(L, 1);
                translator.PushUnityEngineVector3(L, gen_to_be_invoked.toOffset);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        /// <summary>
        /// Pushes toVer the same way as fromVer; the two are independent fields with no link kept
        /// by this wrapper.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_toVer(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Zero.TelnoLio.Game.GameCameraManager.GameCameraAction gen_to_be_invoked = (Zero.TelnoLio.Game.GameCameraManager.GameCameraAction)translator.FastGetCSObj(L, 1);
                LuaAPI.lua_pushnumber(L, gen_to_be_invoked.toVer);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        /// <summary>
        /// toHor read as a Lua number; an exception here, such as slot 1 not holding this type,
        /// becomes a Lua error.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_toHor(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Zero.TelnoLio.Game.GameCameraManager.GameCameraAction gen_to_be_invoked = (Zero.TelnoLio.Game.GameCameraManager.GameCameraAction)translator.FastGetCSObj(L, 1);
                LuaAPI.lua_pushnumber(L, gen_to_be_invoked.toHor);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        /// <summary>
        /// toRot is pushed as stored, with no angle wrapping applied on the way to Lua.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_toRot(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Zero.TelnoLio.Game.GameCameraManager.GameCameraAction gen_to_be_invoked = (Zero.TelnoLio.Game.GameCameraManager.GameCameraAction)translator.FastGetCSObj(L, 1);
                LuaAPI.lua_pushnumber(L, gen_to_be_invoked.toRot);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        /// <summary>
        /// toFov goes out as a Lua number; the value reflects the last write from either Lua or C#.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_toFov(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Zero.TelnoLio.Game.GameCameraManager.GameCameraAction gen_to_be_invoked = (Zero.TelnoLio.Game.GameCameraManager.GameCameraAction)translator.FastGetCSObj(L, 1);
                LuaAPI.lua_pushnumber(L, gen_to_be_invoked.toFov);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        /// <summary>
        /// Last of the getters; like all of them it returns 1 on success and never leaves more than
        /// one value on the stack.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_toLen(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Zero.TelnoLio.Game.GameCameraManager.GameCameraAction gen_to_be_invoked = (Zero.TelnoLio.Game.GameCameraManager.GameCameraAction)translator.FastGetCSObj(L, 1);
                LuaAPI.lua_pushnumber(L, gen_to_be_invoked.toLen);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        
        /// <summary>
        /// Slot 2 holds the value Lua assigned; xlua_tointeger converts it and the result is stored
        /// directly into controlType.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_controlType(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Zero.TelnoLio.Game.GameCameraManager.GameCameraAction gen_to_be_invoked = (Zero.TelnoLio.Game.GameCameraManager.GameCameraAction)translator.FastGetCSObj(L, 1);
                gen_to_be_invoked.controlType = LuaAPI.xlua_tointeger(L, 2);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            // Returning 0 tells Lua the assignment produced no results.
            return 0;
        }
        
        /// <summary>
        /// translator.Get fills a Vector3 from the Lua value in slot 2, and the whole field is then
        /// replaced; there is no way to set a single component in place.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_change_offset(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Zero.TelnoLio.Game.GameCameraManager.GameCameraAction gen_to_be_invoked = (Zero.TelnoLio.Game.GameCameraManager.GameCameraAction)translator.FastGetCSObj(L, 1);
                UnityEngine.Vector3 gen_value;translator.Get(L, 2, out gen_value);
				gen_to_be_invoked.change_offset = gen_value;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        /// <summary>
        /// lua_tonumber yields a double that the cast narrows to float, so 0.1 is stored as 0.1f; a
        /// value such as 1e40 exceeds float range and becomes positive infinity.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_change_ver(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Zero.TelnoLio.Game.GameCameraManager.GameCameraAction gen_to_be_invoked = (Zero.TelnoLio.Game.GameCameraManager.GameCameraAction)translator.FastGetCSObj(L, 1);
                gen_to_be_invoked.change_ver = (float)LuaAPI.lua_tonumber(L, 2);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        /// <summary>
        /// In standard Lua, lua_tonumber also converts numeric strings, so assigning "2.5" stores
        /// 2.5; a non-numeric value gives 0 rather than an error.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_change_hor(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Zero.TelnoLio.Game.GameCameraManager.GameCameraAction gen_to_be_invoked = (Zero.TelnoLio.Game.GameCameraManager.GameCameraAction)translator.FastGetCSObj(L, 1);
                gen_to_be_invoked.change_hor = (float)LuaAPI.lua_tonumber(L, 2);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        /// <summary>
        /// The number is stored exactly as narrowed, with no clamping or wrapping, so assigning 720
        /// stores 720.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_change_rot(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Zero.TelnoLio.Game.GameCameraManager.GameCameraAction gen_to_be_invoked = (Zero.TelnoLio.Game.GameCameraManager.GameCameraAction)translator.FastGetCSObj(L, 1);
                gen_to_be_invoked.change_rot = (float)LuaAPI.lua_tonumber(L, 2);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        /// <summary>
        /// change_fov takes any float, including zero or negative, since the setter applies no
        /// check.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_change_fov(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Zero.TelnoLio.Game.GameCameraManager.GameCameraAction gen_to_be_invoked = (Zero.TelnoLio.Game.GameCameraManager.GameCameraAction)translator.FastGetCSObj(L, 1);
                gen_to_be_invoked.change_fov = (float)LuaAPI.lua_tonumber(L, 2);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        /// <summary>
        /// Stores in_time with the same double-to-float narrowing; the value is not validated
        /// against hold_time or out_time.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_in_time(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Zero.TelnoLio.Game.GameCameraManager.GameCameraAction gen_to_be_invoked = (Zero.TelnoLio.Game.GameCameraManager.GameCameraAction)translator.FastGetCSObj(L, 1);
                gen_to_be_invoked.in_time = (float)LuaAPI.lua_tonumber(L, 2);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        /// <summary>
        /// hold_time is written independently of the other time fields; setting it has no side
        /// effect beyond the field itself.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_hold_time(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Zero.TelnoLio.Game.GameCameraManager.GameCameraAction gen_to_be_invoked = (Zero.TelnoLio.Game.GameCameraManager.GameCameraAction)translator.FastGetCSObj(L, 1);
                gen_to_be_invoked.hold_time = (float)LuaAPI.lua_tonumber(L, 2);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        /// <summary>
        /// out_time follows the same path; an exception while resolving slot 1 aborts the write and
        /// raises a Lua error.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_out_time(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Zero.TelnoLio.Game.GameCameraManager.GameCameraAction gen_to_be_invoked = (Zero.TelnoLio.Game.GameCameraManager.GameCameraAction)translator.FastGetCSObj(L, 1);
                gen_to_be_invoked.out_time = (float)LuaAPI.lua_tonumber(L, 2);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        /// <summary>
        /// The int from xlua_tointeger is cast to byte; in an unchecked context, the C# default,
        /// 300 becomes 44 (300 minus 256) and -1 becomes 255.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_state(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Zero.TelnoLio.Game.GameCameraManager.GameCameraAction gen_to_be_invoked = (Zero.TelnoLio.Game.GameCameraManager.GameCameraAction)translator.FastGetCSObj(L, 1);
                gen_to_be_invoked.state = (byte)LuaAPI.xlua_tointeger(L, 2);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        /// <summary>
        /// Replaces fromOffset with the whole Vector3 read from slot 2, the same conversion as the
        /// change_offset setter.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_fromOffset(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Zero.TelnoLio.Game.GameCameraManager.GameCameraAction gen_to_be_invoked = (Zero.TelnoLio.Game.GameCameraManager.GameCameraAction)translator.FastGetCSObj(L, 1);
                UnityEngine.Vector3 gen_value;translator.Get(L, 2, out gen_value);
				gen_to_be_invoked.fromOffset = gen_value;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        /// <summary>
        /// fromVer is narrowed from double to float; a non-numeric Lua value stores 0 without
        /// raising an error.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_fromVer(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Zero.TelnoLio.Game.GameCameraManager.GameCameraAction gen_to_be_invoked = (Zero.TelnoLio.Game.GameCameraManager.GameCameraAction)translator.FastGetCSObj(L, 1);
                gen_to_be_invoked.fromVer = (float)LuaAPI.lua_tonumber(L, 2);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        /// <summary>
        /// fromHor is stored after narrowing, with no range check applied.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_fromHor(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Zero.TelnoLio.Game.GameCameraManager.GameCameraAction gen_to_be_invoked = (Zero.TelnoLio.Game.GameCameraManager.GameCameraAction)translator.FastGetCSObj(L, 1);
                gen_to_be_invoked.fromHor = (float)LuaAPI.lua_tonumber(L, 2);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        /// <summary>
        /// fromRot is stored as given; a value like -90 is kept as -90 rather than mapped into
        /// another range.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_fromRot(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Zero.TelnoLio.Game.GameCameraManager.GameCameraAction gen_to_be_invoked = (Zero.TelnoLio.Game.GameCameraManager.GameCameraAction)translator.FastGetCSObj(L, 1);
                gen_to_be_invoked.fromRot = (float)LuaAPI.lua_tonumber(L, 2);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        /// <summary>
        /// fromFov accepts any float; nothing here ties it to change_fov or toFov.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_fromFov(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Zero.TelnoLio.Game.GameCameraManager.GameCameraAction gen_to_be_invoked = (Zero.TelnoLio.Game.GameCameraManager.GameCameraAction)translator.FastGetCSObj(L, 1);
                gen_to_be_invoked.fromFov = (float)LuaAPI.lua_tonumber(L, 2);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        /// <summary>
        /// fromLen is narrowed and stored; writing it changes no other field.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_fromLen(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Zero.TelnoLio.Game.GameCameraManager.GameCameraAction gen_to_be_invoked = (Zero.TelnoLio.Game.GameCameraManager.GameCameraAction)translator.FastGetCSObj(L, 1);
                gen_to_be_invoked.fromLen = (float)LuaAPI.lua_tonumber(L, 2);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        /// <summary>
        /// toOffset receives a full Vector3 converted from slot 2, replacing all three components
        /// at once.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_toOffset(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Zero.TelnoLio.Game.GameCameraManager.GameCameraAction gen_to_be_invoked = (Zero.TelnoLio.Game.GameCameraManager.GameCameraAction)translator.FastGetCSObj(L, 1);
                UnityEngine.Vector3 gen_value;translator.Get(L, 2, out gen_value);
				gen_to_be_invoked.toOffset = gen_value;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        /// <summary>
        /// toVer is stored independently of fromVer; the wrapper keeps no relation between the
        /// pair.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_toVer(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Zero.TelnoLio.Game.GameCameraManager.GameCameraAction gen_to_be_invoked = (Zero.TelnoLio.Game.GameCameraManager.GameCameraAction)translator.FastGetCSObj(L, 1);
                gen_to_be_invoked.toVer = (float)LuaAPI.lua_tonumber(L, 2);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        /// <summary>
        /// toHor follows the same narrowing path, so very large doubles become infinity.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_toHor(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Zero.TelnoLio.Game.GameCameraManager.GameCameraAction gen_to_be_invoked = (Zero.TelnoLio.Game.GameCameraManager.GameCameraAction)translator.FastGetCSObj(L, 1);
                gen_to_be_invoked.toHor = (float)LuaAPI.lua_tonumber(L, 2);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        /// <summary>
        /// toRot is stored unclamped and unwrapped, exactly as the narrowed float.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_toRot(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Zero.TelnoLio.Game.GameCameraManager.GameCameraAction gen_to_be_invoked = (Zero.TelnoLio.Game.GameCameraManager.GameCameraAction)translator.FastGetCSObj(L, 1);
                gen_to_be_invoked.toRot = (float)LuaAPI.lua_tonumber(L, 2);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        /// <summary>
        /// toFov accepts any float value without validation.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_toFov(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Zero.TelnoLio.Game.GameCameraManager.GameCameraAction gen_to_be_invoked = (Zero.TelnoLio.Game.GameCameraManager.GameCameraAction)translator.FastGetCSObj(L, 1);
                gen_to_be_invoked.toFov = (float)LuaAPI.lua_tonumber(L, 2);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        /// <summary>
        /// Last of the setters; like all of them it returns 0, and any exception is reported as a
        /// Lua error instead.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_toLen(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Zero.TelnoLio.Game.GameCameraManager.GameCameraAction gen_to_be_invoked = (Zero.TelnoLio.Game.GameCameraManager.GameCameraAction)translator.FastGetCSObj(L, 1);
                gen_to_be_invoked.toLen = (float)LuaAPI.lua_tonumber(L, 2);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
    }
}
