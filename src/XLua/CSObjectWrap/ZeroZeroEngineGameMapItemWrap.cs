/*
 * Exposes Zero.TelnoLio.Game.MapItem to Lua scripts through xLua. __Register fills the type's
 * object metatable with instance methods and read-only property getters, then fills its class
 * table with two static functions and a constructor. Each callback finds the ObjectTranslator for
 * the Lua state, reads arguments from fixed stack slots (slot 1 is the MapItem itself for instance
 * members), calls the C# member, pushes any results and returns how many values it pushed. Any C#
 * exception is turned into a Lua error carrying the exception text, so it surfaces in the calling
 * script.
 */
namespace XLua.CSObjectWrap {
    using System;
    using LuaAPI = XLua.LuaDLL.Lua;
    using RealStatePtr = System.IntPtr;

    /// <summary>
    /// Holds only static callbacks and keeps no state of its own. Everything a call needs comes
    /// from the Lua stack and from the translator looked up for that state.
    /// </summary>
    public class ZeroZeroEngineGameMapItemWrap {
        
        /// <summary>
        /// Registration goes in two bracketed phases, Begin/EndObjectRegister for per-instance
        /// members and Begin/EndClassRegister for the class table. Each RegisterFunc call must sit
        /// between the Begin and End of its phase so it lands in the tables that Begin opened.
        /// </summary>
        public static void __Register(System.IntPtr L) {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            System.Type type = typeof(Zero.TelnoLio.Game.MapItem);
            // The counts size the tables to be filled: 0 metamethods, 14 methods, 6 getters and 0
            // setters, which matches the registrations below. Adding or removing a member here
            // means changing these numbers too.
            Utils.BeginObjectRegister(type, L, translator, 0, 14, 6, 0, -1);
          
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "AddCallBack", _m_AddCallBack);
          
          
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "GetLoadFromCacheFlag", _m_GetLoadFromCacheFlag);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "StartLoad", _m_StartLoad);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "GetOnScreenPos", _m_GetOnScreenPos);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "RayFromMatrix4x4", _m_RayFromMatrix4x4);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "HasObstacle", _m_HasObstacle);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "AddBosObstacle", _m_AddBosObstacle);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "AddCapsuleObstacle", _m_AddCapsuleObstacle);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "UpdateObstacle", _m_UpdateObstacle);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "RemoveObstacle", _m_RemoveObstacle);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "HideObstacles", _m_HideObstacles);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "SetObstacleState", _m_SetObstacleState);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "IsPushToCache", _m_IsPushToCache);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "Dispose", _m_Dispose);
            
			
			// Only getters are registered and the setter count above is 0, so these six properties
			// can be read from Lua but are not assignable through this wrapper.
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "Done", _g_get_Done);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "Fov", _g_get_Fov);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "WorldToCamera", _g_get_WorldToCamera);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "CameraToWorld", _g_get_CameraToWorld);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "Projection", _g_get_Projection);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "Name", _g_get_Name);
			
			
			// Closes the instance phase. The null arguments mean no extra index or new-index
			// handlers are attached beyond the tables filled above.
			Utils.EndObjectRegister(type, L, translator, null, null,
			    null, null, null);

		    // __CreateInstance becomes what Lua runs when the class is called as a constructor.
		    // The two static functions registered next are reached through the class table, not
		    // through an instance.
		    Utils.BeginClassRegister(type, L, __CreateInstance, 3, 0, 0);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "SetSceneItemCacheMode", _m_SetSceneItemCacheMode_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "PreloadSceneItem", _m_PreloadSceneItem_xlua_st_);
            
            
			Utils.EndClassRegister(type, L, translator);
        }

        /// <summary>
        /// Lua calls the class table, and that table arrives as the only stack value. So a top of 1
        /// means the script passed no constructor arguments. Any other count skips the branch and
        /// ends in the invalid-arguments error at the bottom.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int __CreateInstance(RealStatePtr L) {
            
			try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                if(LuaAPI.lua_gettop(L) == 1)
                {
                    
                    // Only the parameterless constructor is offered. The new object is pushed back
                    // as the single return value.
                    Zero.TelnoLio.Game.MapItem gen_ret = new Zero.TelnoLio.Game.MapItem();
                    translator.Push(L, gen_ret);
                    return 1;
                }
				
			}
			catch(Exception gen_e) {
				return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
			}
            // Reached when the argument count did not match, for example when a script passes one
            // extra argument and the top is 2.
            return LuaAPI.luaL_error(L, "invalid arguments to Zero.ZeroEngine.Game.MapItem constructor!");
            
        }
        
        
        /// <summary>
        /// A static function, so there is no self and the first argument sits in slot 1. A call
        /// looks like MapItem.SetSceneItemCacheMode(true) and returns the boolean that the C#
        /// method gives.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_SetSceneItemCacheMode_xlua_st_(RealStatePtr L)
        {
            
            try {
                
                // Lua truthiness applies. nil, false or a missing argument become false, and any
                // other value, including 0, becomes true.
                bool _inUse = LuaAPI.lua_toboolean(L, 1);
                
                    bool gen_ret = Zero.TelnoLio.Game.MapItem.SetSceneItemCacheMode( _inUse );
                    LuaAPI.lua_pushboolean(L, gen_ret);
                    
                
                
                
                return 1;
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        /// <summary>
        /// Also a static function with its argument in slot 1. It returns the boolean result of
        /// preloading the named item.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_PreloadSceneItem_xlua_st_(RealStatePtr L)
        {
            
            try {
                
                // A Lua number is turned into its text, and nil or a table gives no string, so
                // _fileName can be null when the script passes nothing.
                string _fileName = LuaAPI.lua_tostring(L, 1);
                
                    bool gen_ret = Zero.TelnoLio.Game.MapItem.PreloadSceneItem( _fileName );
                    LuaAPI.lua_pushboolean(L, gen_ret);
                    
                
                
                
                return 1;
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
		
        
        /// <summary>
        /// Lets Lua register a function that C# code will call later. The Lua function in slot 2 is
        /// wrapped as a System.Action, and nothing is returned to Lua.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_AddCallBack(RealStatePtr L)
        {
            
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
                // Slot 1 must hold the MapItem itself, as in item:AddCallBack(f). Calling with '.'
                // instead of ':' shifts every argument, and the resulting cast or null use lands
                // in the catch below as a Lua error.
                Zero.TelnoLio.Game.MapItem gen_to_be_invoked = (Zero.TelnoLio.Game.MapItem)translator.FastGetCSObj(L, 1);
                System.Action _call = translator.GetDelegate<System.Action>(L, 2);
                
                gen_to_be_invoked.AddCallBack( _call );
                
                
                
                return 0;
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        /// <summary>
        /// Takes no arguments besides self and returns one boolean.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_GetLoadFromCacheFlag(RealStatePtr L)
        {
            
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
                Zero.TelnoLio.Game.MapItem gen_to_be_invoked = (Zero.TelnoLio.Game.MapItem)translator.FastGetCSObj(L, 1);
            
                    bool gen_ret = gen_to_be_invoked.GetLoadFromCacheFlag(  );
                    LuaAPI.lua_pushboolean(L, gen_ret);
                    
                
                
                
                return 1;
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_StartLoad(RealStatePtr L)
        {
            
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
                Zero.TelnoLio.Game.MapItem gen_to_be_invoked = (Zero.TelnoLio.Game.MapItem)translator.FastGetCSObj(L, 1);
                // Slot 2 is converted to MapData by the translator. A value of another type fails
                // the cast and becomes a Lua error through the catch.
                Zero.TelnoLio.Game.MapData _data = (Zero.TelnoLio.Game.MapData)translator.GetObject(L, 2, typeof(Zero.TelnoLio.Game.MapData));
                
                gen_to_be_invoked.StartLoad( _data );
                
                
                
                return 0;
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_GetOnScreenPos(RealStatePtr L)
        {
            
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
                Zero.TelnoLio.Game.MapItem gen_to_be_invoked = (Zero.TelnoLio.Game.MapItem)translator.FastGetCSObj(L, 1);
                // The world position is read from slot 2 into a Vector3 by the translator, then
                // the screen size follows in slots 3 and 4.
                UnityEngine.Vector3 wPositoin;translator.Get(L, 2, out wPositoin);
                // Width and height arrive as Lua numbers and are converted to int before they are
                // passed on.
                int width = LuaAPI.xlua_tointeger(L, 3);
                int height = LuaAPI.xlua_tointeger(L, 4);
                
                    UnityEngine.Vector2 gen_ret = gen_to_be_invoked.GetOnScreenPos( wPositoin, width, height );
                    // The screen position goes back to Lua as a Vector2, so the script receives
                    // one value.
                    translator.PushUnityEngineVector2(L, gen_ret);
                    
                
                
                
                return 1;
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        /// <summary>
        /// Shows how an out parameter is surfaced. The C# bool result is pushed first and the out
        /// Vector3 second, so Lua writes ok, point = item:RayFromMatrix4x4(w, h, x, y).
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_RayFromMatrix4x4(RealStatePtr L)
        {
            
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
                Zero.TelnoLio.Game.MapItem gen_to_be_invoked = (Zero.TelnoLio.Game.MapItem)translator.FastGetCSObj(L, 1);
                int screenWidth = LuaAPI.xlua_tointeger(L, 2);
                int screenHeight = LuaAPI.xlua_tointeger(L, 3);
                // x and y are the screen coordinates, read after the width and height in slots 2
                // and 3. A call with (1920, 1080, 960, 540) therefore asks about the centre of a
                // 1920 by 1080 screen.
                int x = LuaAPI.xlua_tointeger(L, 4);
                int y = LuaAPI.xlua_tointeger(L, 5);
                
                    UnityEngine.Vector3 point;
                    bool gen_ret = gen_to_be_invoked.RayFromMatrix4x4( screenWidth, screenHeight, x, y, out point );
                    LuaAPI.lua_pushboolean(L, gen_ret);
                        translator.PushUnityEngineVector3(L, point);
                    
                    
                    
                    
                    // Must equal the number of values pushed above. Returning 1 would hide the
                    // point from Lua.
                    return 2;
                
                
                
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_HasObstacle(RealStatePtr L)
        {
            
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
                Zero.TelnoLio.Game.MapItem gen_to_be_invoked = (Zero.TelnoLio.Game.MapItem)translator.FastGetCSObj(L, 1);
                // The obstacle is looked up by this name, and a missing argument gives a null
                // name.
                string name = LuaAPI.lua_tostring(L, 2);
                
                    bool gen_ret = gen_to_be_invoked.HasObstacle( name );
                    LuaAPI.lua_pushboolean(L, gen_ret);
                    
                
                
                
                return 1;
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_AddBosObstacle(RealStatePtr L)
        {
            
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
                Zero.TelnoLio.Game.MapItem gen_to_be_invoked = (Zero.TelnoLio.Game.MapItem)translator.FastGetCSObj(L, 1);
                // Adds an obstacle given by name, centre and size, each a Vector3 read by the
                // translator from slots 3 and 4.
                string boundName = LuaAPI.lua_tostring(L, 2);
                UnityEngine.Vector3 center;translator.Get(L, 3, out center);
                UnityEngine.Vector3 size;translator.Get(L, 4, out size);
                
                gen_to_be_invoked.AddBosObstacle( boundName, center, size );
                
                
                
                return 0;
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_AddCapsuleObstacle(RealStatePtr L)
        {
            
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
                Zero.TelnoLio.Game.MapItem gen_to_be_invoked = (Zero.TelnoLio.Game.MapItem)translator.FastGetCSObj(L, 1);
                string boundName = LuaAPI.lua_tostring(L, 2);
                UnityEngine.Vector3 center;translator.Get(L, 3, out center);
                // Lua numbers are doubles and are narrowed to float here, so 0.1 reaches C# as the
                // nearest float, about 0.100000001.
                float radius = (float)LuaAPI.lua_tonumber(L, 4);
                
                gen_to_be_invoked.AddCapsuleObstacle( boundName, center, radius );
                
                
                
                return 0;
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_UpdateObstacle(RealStatePtr L)
        {
            
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
                Zero.TelnoLio.Game.MapItem gen_to_be_invoked = (Zero.TelnoLio.Game.MapItem)translator.FastGetCSObj(L, 1);
                string boundName = LuaAPI.lua_tostring(L, 2);
                UnityEngine.Vector3 center;translator.Get(L, 3, out center);
                // Same argument layout as AddCapsuleObstacle: name, Vector3 centre and float
                // radius, with the same narrowing from double.
                float radius = (float)LuaAPI.lua_tonumber(L, 4);
                
                gen_to_be_invoked.UpdateObstacle( boundName, center, radius );
                
                
                
                return 0;
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_RemoveObstacle(RealStatePtr L)
        {
            
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
                Zero.TelnoLio.Game.MapItem gen_to_be_invoked = (Zero.TelnoLio.Game.MapItem)translator.FastGetCSObj(L, 1);
                // Removes the obstacle with this name. Nothing is returned to Lua.
                string name = LuaAPI.lua_tostring(L, 2);
                
                gen_to_be_invoked.RemoveObstacle( name );
                
                
                
                return 0;
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_HideObstacles(RealStatePtr L)
        {
            
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
                Zero.TelnoLio.Game.MapItem gen_to_be_invoked = (Zero.TelnoLio.Game.MapItem)translator.FastGetCSObj(L, 1);
                
                // Takes only self, so it acts on every obstacle that MapItem holds. It returns
                // nothing.
                gen_to_be_invoked.HideObstacles(  );
                
                
                
                return 0;
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_SetObstacleState(RealStatePtr L)
        {
            
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
                Zero.TelnoLio.Game.MapItem gen_to_be_invoked = (Zero.TelnoLio.Game.MapItem)translator.FastGetCSObj(L, 1);
                string name = LuaAPI.lua_tostring(L, 2);
                // Lua truthiness turns nil or a missing argument into false. The boolean result of
                // the C# call is returned.
                bool value = LuaAPI.lua_toboolean(L, 3);
                
                    bool gen_ret = gen_to_be_invoked.SetObstacleState( name, value );
                    LuaAPI.lua_pushboolean(L, gen_ret);
                    
                
                
                
                return 1;
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_IsPushToCache(RealStatePtr L)
        {
            
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
                Zero.TelnoLio.Game.MapItem gen_to_be_invoked = (Zero.TelnoLio.Game.MapItem)translator.FastGetCSObj(L, 1);
            
                    // Takes only self and returns one boolean.
                    bool gen_ret = gen_to_be_invoked.IsPushToCache(  );
                    LuaAPI.lua_pushboolean(L, gen_ret);
                    
                
                
                
                return 1;
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        /// <summary>
        /// Chooses between the two Dispose overloads by the stack size, which includes self.
        /// item:Dispose(true) gives a top of 2 with a boolean in slot 2 and calls Dispose(bool).
        /// item:Dispose() gives a top of 1 and calls Dispose().
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_Dispose(RealStatePtr L)
        {
            
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
                Zero.TelnoLio.Game.MapItem gen_to_be_invoked = (Zero.TelnoLio.Game.MapItem)translator.FastGetCSObj(L, 1);
                
            
                    int gen_param_count = LuaAPI.lua_gettop(L);
                
                    // The type test is strict. item:Dispose(nil) or item:Dispose(1) gives a top of
                    // 2 but no boolean, so neither branch runs and the call ends in the
                    // invalid-arguments error.
                    if(gen_param_count == 2&& (LuaTypes.LUA_TBOOLEAN == LuaAPI.lua_type(L, 2)))
                    {
                        bool destoryAllResources = LuaAPI.lua_toboolean(L, 2);
                        
                        gen_to_be_invoked.Dispose( destoryAllResources );
                        
                        
                        
                        return 0;
                    }
                    if(gen_param_count == 1) 
                    {
                        
                        gen_to_be_invoked.Dispose( );
                        
                        
                        
                        return 0;
                    }
                
                
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            // Reached only when no overload matched, for example with three arguments. An
            // exception thrown inside Dispose is reported by the catch above instead.
            return LuaAPI.luaL_error(L, "invalid arguments to Zero.ZeroEngine.Game.MapItem.Dispose!");
        }

        
        
        
        /// <summary>
        /// Each getter reads one property from the MapItem in slot 1 and pushes it. The return of 1
        /// after the try is reached only when no exception occurred.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_Done(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                Zero.TelnoLio.Game.MapItem gen_to_be_invoked = (Zero.TelnoLio.Game.MapItem)translator.FastGetCSObj(L, 1);
                LuaAPI.lua_pushboolean(L, gen_to_be_invoked.Done);
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_Fov(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                Zero.TelnoLio.Game.MapItem gen_to_be_invoked = (Zero.TelnoLio.Game.MapItem)translator.FastGetCSObj(L, 1);
                // Fov is pushed as a Lua number, so the script receives it as a double.
                LuaAPI.lua_pushnumber(L, gen_to_be_invoked.Fov);
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_WorldToCamera(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                Zero.TelnoLio.Game.MapItem gen_to_be_invoked = (Zero.TelnoLio.Game.MapItem)translator.FastGetCSObj(L, 1);
                // The matrix is pushed through the translator as a single value. CameraToWorld and
                // Projection below are exposed the same way.
                translator.Push(L, gen_to_be_invoked.WorldToCamera);
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_CameraToWorld(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                Zero.TelnoLio.Game.MapItem gen_to_be_invoked = (Zero.TelnoLio.Game.MapItem)translator.FastGetCSObj(L, 1);
                translator.Push(L, gen_to_be_invoked.CameraToWorld);
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_Projection(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                Zero.TelnoLio.Game.MapItem gen_to_be_invoked = (Zero.TelnoLio.Game.MapItem)translator.FastGetCSObj(L, 1);
                translator.Push(L, gen_to_be_invoked.Projection);
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_Name(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                Zero.TelnoLio.Game.MapItem gen_to_be_invoked = (Zero.TelnoLio.Game.MapItem)translator.FastGetCSObj(L, 1);
                // Name is pushed as a Lua string.
                LuaAPI.lua_pushstring(L, gen_to_be_invoked.Name);
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        
        
        
        
        
		
		
    }
}
