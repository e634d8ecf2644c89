/*
 * Exposes the static methods of MMO.SC.SCVUtil to Lua through xLua. __Register gives the type no
 * instance members. It installs a constructor hook that always raises a Lua error, and it binds
 * each Lua-visible name in the class table to one wrapper. Each wrapper reads its arguments by Lua
 * stack position, using the ObjectTranslator for that state when it needs to convert objects or
 * vectors. It then calls the matching SCVUtil method, pushes any results and returns how many
 * values it pushed. Any .NET exception thrown while reading arguments or inside the call is caught
 * and reported to Lua as an error carrying the exception text.
 */
using System;
using XLua;
using RealStatePtr = System.IntPtr;
using LuaAPI = XLua.LuaDLL.Lua;


namespace XLua.CSObjectWrap
{
    /// <summary>
    /// Holds no fields and keeps no state between calls, so every wrapper looks up what it needs
    /// from the Lua state it is given each time it runs.
    /// </summary>
    public class MMOSCSCVUtilWrap 
    {
        /// <summary>
        /// Must run for a Lua state before scripts in that state can reach SCVUtil; the
        /// RegisterFunc calls sit between BeginClassRegister and EndClassRegister, which bracket
        /// the class table they write into.
        /// </summary>
        public static void __Register(RealStatePtr L)
        {
			// The translator is found per Lua state, so the same type registered in another state
			// uses that state's translator.
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			System.Type type = typeof(MMO.SC.SCVUtil);
			// With all counts zero and every handler slot null, Lua gets no instance members for
			// this type; only the static class table below is filled.
			Utils.BeginObjectRegister(type, L, translator, 0, 0, 0, 0);
			Utils.EndObjectRegister(type, L, translator, null, null, 
			    null, null, null);

		    // __CreateInstance is handed over as the constructor, so calling the class itself from
		    // Lua ends in the error it raises.
		    Utils.BeginClassRegister(type, L, __CreateInstance, 22, 0, 0);
			// CLS_IDX puts each name in the class table, so Lua calls these with a dot, for
			// example CS.MMO.SC.SCVUtil.TranslateDir(scv, 0.5); stack index 1 is then the first
			// real parameter, not a self value.
			Utils.RegisterFunc(L, Utils.CLS_IDX, "TranslateDir", _m_TranslateDir_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "TranslatePos", _m_TranslatePos_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "TranslateSCV", _m_TranslateSCV_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "RotateByAngle", _m_RotateByAngle_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "OffsetByRDir", _m_OffsetByRDir_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "OffsetBySDir", _m_OffsetBySDir_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "OffsetByTarget", _m_OffsetByTarget_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "OffsetByVec", _m_OffsetByVec_xlua_st_);
			// The four OffsetByVec_ variants each have their own Lua name and wrapper, and no
			// argument-type dispatch happens here; the Lua caller picks the variant by name and
			// must match its argument layout.
			Utils.RegisterFunc(L, Utils.CLS_IDX, "OffsetByVec_SCVPos_SCVDir", _m_OffsetByVec_SCVPos_SCVDir_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "OffsetByVec_SCVPos_Dir", _m_OffsetByVec_SCVPos_Dir_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "OffsetByVec_Pos_SCVDir", _m_OffsetByVec_Pos_SCVDir_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "OffsetByVec_Pos_Dir", _m_OffsetByVec_Pos_Dir_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "InRange", _m_InRange_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "InRing", _m_InRing_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "InCross", _m_InCross_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "InRect", _m_InRect_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "InSector", _m_InSector_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "RayCast", _m_RayCast_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "RayCastWorld", _m_RayCastWorld_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "RayCastRay", _m_RayCastRay_xlua_st_);
			// FormatNum is the only registered function that takes no SCV, vector or ray and needs
			// no translator.
			Utils.RegisterFunc(L, Utils.CLS_IDX, "FormatNum", _m_FormatNum_xlua_st_);
			
			
			Utils.EndClassRegister(type, L, translator);
        }

		
		/// <summary>
		/// The attribute marks this static method as a callback that native Lua code may invoke,
		/// which is required where code is compiled ahead of time.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int __CreateInstance(RealStatePtr L)
        {
			
			try {
			
				// Any Lua attempt to construct SCVUtil ends here, whatever arguments are passed,
				// since they are never read.
				return LuaAPI.luaL_error(L, "MMO.SC.SCVUtil does not have a constructor!");
			
			} catch(System.Exception gen_e) {
				// The exception text, including its stack trace from ToString, is concatenated
				// into the Lua error message.
				return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
			}
        }
        
        
		
		
		[MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_TranslateDir_xlua_st_(RealStatePtr L)
        {
            try {
            
            
                {
                    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                    
                    // GetObject converts Lua argument 1 to a C# object. If a different C# type
                    // arrives, the cast throws InvalidCastException, which the catch below reports
                    // as a Lua error.
                    MMO.SC.SCV _self = (MMO.SC.SCV)translator.GetObject(L, 1, typeof(MMO.SC.SCV));
                    // lua_tonumber yields 0 for a missing or non-numeric argument, so an omitted
                    // delta becomes 0. The double is then narrowed to float; for example, 0.1
                    // becomes the nearest float, about 0.100000001.
                    float _delta = (float)LuaAPI.lua_tonumber(L, 2);
                    
					MMO.SC.SCVUtil.TranslateDir( _self, _delta );
					
					
					
                    // Returning 0 tells Lua the call produced no values, matching the void
                    // TranslateDir.
                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
		
		[MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_TranslatePos_xlua_st_(RealStatePtr L)
        {
            try {
            
            
                {
                    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                    
                    MMO.SC.SCV _self = (MMO.SC.SCV)translator.GetObject(L, 1, typeof(MMO.SC.SCV));
                    // The Vector3 is filled through translator.Get from stack index 2. The order
                    // of positions is SCV, position, delta, and it must match the Lua call.
                    UnityEngine.Vector3 _pos;translator.Get(L, 2, out _pos);
                    float _delta = (float)LuaAPI.lua_tonumber(L, 3);
                    
                    bool gen_ret = MMO.SC.SCVUtil.TranslatePos( _self, _pos, _delta );
                    // Exactly one boolean is pushed, which the return of 1 below reports to Lua.
                    LuaAPI.lua_pushboolean(L, gen_ret);
					
					
					
                    return 1;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
		
		[MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_TranslateSCV_xlua_st_(RealStatePtr L)
        {
            try {
            
            
                {
                    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                    
                    MMO.SC.SCV _self = (MMO.SC.SCV)translator.GetObject(L, 1, typeof(MMO.SC.SCV));
                    // Both SCV arguments go through the same checked cast, so passing a non-SCV
                    // object in either slot raises a Lua error rather than reaching TranslateSCV.
                    MMO.SC.SCV _target = (MMO.SC.SCV)translator.GetObject(L, 2, typeof(MMO.SC.SCV));
                    float _delta = (float)LuaAPI.lua_tonumber(L, 3);
                    
                    bool gen_ret = MMO.SC.SCVUtil.TranslateSCV( _self, _target, _delta );
                    LuaAPI.lua_pushboolean(L, gen_ret);
					
					
					
                    return 1;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
		
		[MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_RotateByAngle_xlua_st_(RealStatePtr L)
        {
            try {
            
            
                {
                    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                    
                    MMO.SC.SCV _self = (MMO.SC.SCV)translator.GetObject(L, 1, typeof(MMO.SC.SCV));
                    MMO.SC.SCV _reference = (MMO.SC.SCV)translator.GetObject(L, 2, typeof(MMO.SC.SCV));
                    // The angle is read as a plain number and narrowed to float; no range check or
                    // wrapping is done here, and the value goes to RotateByAngle as given.
                    float _angle = (float)LuaAPI.lua_tonumber(L, 3);
                    
					MMO.SC.SCVUtil.RotateByAngle( _self, _reference, _angle );
					
					
					
                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
		
		[MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_OffsetByRDir_xlua_st_(RealStatePtr L)
        {
            try {
            
            
                {
                    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                    
                    // OffsetByRDir and OffsetBySDir read the same three arguments (SCV, reference
                    // SCV, Vector3 offset) and differ only in the SCVUtil method they call.
                    MMO.SC.SCV _self = (MMO.SC.SCV)translator.GetObject(L, 1, typeof(MMO.SC.SCV));
                    MMO.SC.SCV _reference = (MMO.SC.SCV)translator.GetObject(L, 2, typeof(MMO.SC.SCV));
                    UnityEngine.Vector3 _offset;translator.Get(L, 3, out _offset);
                    
					MMO.SC.SCVUtil.OffsetByRDir( _self, _reference, _offset );
					
					
					
                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
		
		[MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_OffsetBySDir_xlua_st_(RealStatePtr L)
        {
            try {
            
            
                {
                    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                    
                    MMO.SC.SCV _self = (MMO.SC.SCV)translator.GetObject(L, 1, typeof(MMO.SC.SCV));
                    MMO.SC.SCV _reference = (MMO.SC.SCV)translator.GetObject(L, 2, typeof(MMO.SC.SCV));
                    UnityEngine.Vector3 _offset;translator.Get(L, 3, out _offset);
                    
					MMO.SC.SCVUtil.OffsetBySDir( _self, _reference, _offset );
					
					
					
                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
		
		[MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_OffsetByTarget_xlua_st_(RealStatePtr L)
        {
            try {
            
            
                {
                    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                    
                    MMO.SC.SCV _self = (MMO.SC.SCV)translator.GetObject(L, 1, typeof(MMO.SC.SCV));
                    MMO.SC.SCV _reference = (MMO.SC.SCV)translator.GetObject(L, 2, typeof(MMO.SC.SCV));
                    // The target position and offset are both Vector3 arguments at positions 3 and 4;
                    // swapping them in Lua is not detected here.
                    UnityEngine.Vector3 _targetPos;translator.Get(L, 3, out _targetPos);
                    UnityEngine.Vector3 _offset;translator.Get(L, 4, out _offset);
                    
					// The method is void, so any result must appear as a change visible through
					// the passed objects; nothing is pushed back to Lua.
					MMO.SC.SCVUtil.OffsetByTarget( _self, _reference, _targetPos, _offset );
					
					
					
                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
		
		[MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_OffsetByVec_xlua_st_(RealStatePtr L)
        {
            try {
                // Here the translator is found before the inner block, still inside the try, so a
                // failure in the lookup is also reported as a Lua error.
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
                {
                    UnityEngine.Vector3 _site;translator.Get(L, 1, out _site);
                    UnityEngine.Vector3 _forward;translator.Get(L, 2, out _forward);
                    UnityEngine.Vector3 _offset;translator.Get(L, 3, out _offset);
                    // The angle is the fourth argument, after three vectors. With
                    // OffsetByVec(site, forward, offset, 30), _angle becomes 30f.
                    float _angle = (float)LuaAPI.lua_tonumber(L, 4);
                    
					UnityEngine.Vector3 _pos;
					UnityEngine.Vector3 _dir;
					// _pos and _dir start unassigned; C# requires the called method to assign both
					// out parameters before returning, so they are always set by the time they are
					// pushed.
					MMO.SC.SCVUtil.OffsetByVec( _site, _forward, _offset, _angle, out _pos, out _dir );
					
                        // The two out values are pushed in declaration order, so Lua receives them
                        // as two return values: pos first, then dir.
                        translator.PushUnityEngineVector3(L, _pos);
                        
                        translator.PushUnityEngineVector3(L, _dir);
                    
					
                    // The 2 must equal the number of pushes above; adding or removing a push
                    // without changing it would leave Lua reading the wrong values.
                    return 2;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
		
		[MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_OffsetByVec_SCVPos_SCVDir_xlua_st_(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
                {
                    // Only three Lua arguments are read here: an SCV in place of the site and
                    // forward vectors, then offset and angle. The angle therefore sits at index 3,
                    // not 4.
                    MMO.SC.SCV _caster = (MMO.SC.SCV)translator.GetObject(L, 1, typeof(MMO.SC.SCV));
                    UnityEngine.Vector3 _offset;translator.Get(L, 2, out _offset);
                    float _angle = (float)LuaAPI.lua_tonumber(L, 3);
                    
					UnityEngine.Vector3 _pos;
					UnityEngine.Vector3 _dir;
					// Lua receives two values in the same order as the other OffsetByVec wrappers:
					// position first, then direction.
					MMO.SC.SCVUtil.OffsetByVec_SCVPos_SCVDir( _caster, _offset, _angle, out _pos, out _dir );
					
                        translator.PushUnityEngineVector3(L, _pos);
                        
                        translator.PushUnityEngineVector3(L, _dir);
                    
					
                    return 2;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
		
		[MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_OffsetByVec_SCVPos_Dir_xlua_st_(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
                {
                    MMO.SC.SCV _caster = (MMO.SC.SCV)translator.GetObject(L, 1, typeof(MMO.SC.SCV));
                    // Index 2 is a forward vector that comes after the SCV, so the layout is SCV,
                    // forward, offset, angle.
                    UnityEngine.Vector3 _forward;translator.Get(L, 2, out _forward);
                    UnityEngine.Vector3 _offset;translator.Get(L, 3, out _offset);
                    float _angle = (float)LuaAPI.lua_tonumber(L, 4);
                    
					UnityEngine.Vector3 _pos;
					UnityEngine.Vector3 _dir;
					MMO.SC.SCVUtil.OffsetByVec_SCVPos_Dir( _caster, _forward, _offset, _angle, out _pos, out _dir );
					
                        translator.PushUnityEngineVector3(L, _pos);
                        
                        translator.PushUnityEngineVector3(L, _dir);
                    
					
                    return 2;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
		
		[MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_OffsetByVec_Pos_SCVDir_xlua_st_(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
                {
                    MMO.SC.SCV _caster = (MMO.SC.SCV)translator.GetObject(L, 1, typeof(MMO.SC.SCV));
                    // Index 2 is a site vector here, not a forward vector. The layout is SCV,
                    // site, offset, angle, which matches the previous wrapper's layout except for
                    // the meaning of the second argument.
                    UnityEngine.Vector3 _site;translator.Get(L, 2, out _site);
                    UnityEngine.Vector3 _offset;translator.Get(L, 3, out _offset);
                    float _angle = (float)LuaAPI.lua_tonumber(L, 4);
                    
					UnityEngine.Vector3 _pos;
					UnityEngine.Vector3 _dir;
					MMO.SC.SCVUtil.OffsetByVec_Pos_SCVDir( _caster, _site, _offset, _angle, out _pos, out _dir );
					
                        translator.PushUnityEngineVector3(L, _pos);
                        
                        translator.PushUnityEngineVector3(L, _dir);
                    
					
                    return 2;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
		
		[MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_OffsetByVec_Pos_Dir_xlua_st_(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
                {
                    // Same four-argument layout as OffsetByVec (site, forward, offset, angle), but
                    // it calls a separately registered method.
                    UnityEngine.Vector3 _site;translator.Get(L, 1, out _site);
                    UnityEngine.Vector3 _forward;translator.Get(L, 2, out _forward);
                    UnityEngine.Vector3 _offset;translator.Get(L, 3, out _offset);
                    float _angle = (float)LuaAPI.lua_tonumber(L, 4);
                    
					UnityEngine.Vector3 _pos;
					UnityEngine.Vector3 _dir;
					MMO.SC.SCVUtil.OffsetByVec_Pos_Dir( _site, _forward, _offset, _angle, out _pos, out _dir );
					
                        translator.PushUnityEngineVector3(L, _pos);
                        
                        translator.PushUnityEngineVector3(L, _dir);
                    
					
                    return 2;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
		
		[MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_InRange_xlua_st_(RealStatePtr L)
        {
            try {
            
            
                {
                    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                    
                    MMO.SC.SCV _scv = (MMO.SC.SCV)translator.GetObject(L, 1, typeof(MMO.SC.SCV));
                    UnityEngine.Vector3 _center;translator.Get(L, 2, out _center);
                    // The three floats are read by fixed position. InRange(scv, center, 5, 1, 0.5)
                    // gives _range 5, _bodyRange 1 and _radius 0.5, and a missing trailing number
                    // becomes 0.
                    float _range = (float)LuaAPI.lua_tonumber(L, 3);
                    float _bodyRange = (float)LuaAPI.lua_tonumber(L, 4);
                    float _radius = (float)LuaAPI.lua_tonumber(L, 5);
                    
                    bool gen_ret = MMO.SC.SCVUtil.InRange( _scv, _center, _range, _bodyRange, _radius );
                    LuaAPI.lua_pushboolean(L, gen_ret);
					
					
					
                    return 1;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
		
		[MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_InRing_xlua_st_(RealStatePtr L)
        {
            try {
            
            
                {
                    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                    
                    MMO.SC.SCV _scv = (MMO.SC.SCV)translator.GetObject(L, 1, typeof(MMO.SC.SCV));
                    UnityEngine.Vector3 _center;translator.Get(L, 2, out _center);
                    // range1 and range2 are passed exactly as given at indices 3 and 4; nothing
                    // here orders them or checks that one exceeds the other.
                    float _range1 = (float)LuaAPI.lua_tonumber(L, 3);
                    float _range2 = (float)LuaAPI.lua_tonumber(L, 4);
                    float _bodyRange = (float)LuaAPI.lua_tonumber(L, 5);
                    float _radius = (float)LuaAPI.lua_tonumber(L, 6);
                    
                    bool gen_ret = MMO.SC.SCVUtil.InRing( _scv, _center, _range1, _range2, _bodyRange, _radius );
                    LuaAPI.lua_pushboolean(L, gen_ret);
					
					
					
                    return 1;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
		
		[MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_InCross_xlua_st_(RealStatePtr L)
        {
            try {
            
            
                {
                    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                    
                    MMO.SC.SCV _scv = (MMO.SC.SCV)translator.GetObject(L, 1, typeof(MMO.SC.SCV));
                    UnityEngine.Vector3 _center;translator.Get(L, 2, out _center);
                    // InCross and InRect read an identical seven-argument layout (SCV, center,
                    // dir, range, width, bodyRange, radius) and differ only in the method called.
                    UnityEngine.Vector3 _dir;translator.Get(L, 3, out _dir);
                    float _range = (float)LuaAPI.lua_tonumber(L, 4);
                    float _width = (float)LuaAPI.lua_tonumber(L, 5);
                    float _bodyRange = (float)LuaAPI.lua_tonumber(L, 6);
                    float _radius = (float)LuaAPI.lua_tonumber(L, 7);
                    
                    bool gen_ret = MMO.SC.SCVUtil.InCross( _scv, _center, _dir, _range, _width, _bodyRange, _radius );
                    LuaAPI.lua_pushboolean(L, gen_ret);
					
					
					
                    return 1;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
		
		[MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_InRect_xlua_st_(RealStatePtr L)
        {
            try {
            
            
                {
                    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                    
                    MMO.SC.SCV _scv = (MMO.SC.SCV)translator.GetObject(L, 1, typeof(MMO.SC.SCV));
                    UnityEngine.Vector3 _center;translator.Get(L, 2, out _center);
                    UnityEngine.Vector3 _dir;translator.Get(L, 3, out _dir);
                    float _range = (float)LuaAPI.lua_tonumber(L, 4);
                    float _width = (float)LuaAPI.lua_tonumber(L, 5);
                    float _bodyRange = (float)LuaAPI.lua_tonumber(L, 6);
                    float _radius = (float)LuaAPI.lua_tonumber(L, 7);
                    
                    bool gen_ret = MMO.SC.SCVUtil.InRect( _scv, _center, _dir, _range, _width, _bodyRange, _radius );
                    LuaAPI.lua_pushboolean(L, gen_ret);
					
					
					
                    return 1;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
		
		[MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_InSector_xlua_st_(RealStatePtr L)
        {
            try {
            
            
                {
                    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                    
                    MMO.SC.SCV _scv = (MMO.SC.SCV)translator.GetObject(L, 1, typeof(MMO.SC.SCV));
                    UnityEngine.Vector3 _center;translator.Get(L, 2, out _center);
                    UnityEngine.Vector3 _dir;translator.Get(L, 3, out _dir);
                    float _range = (float)LuaAPI.lua_tonumber(L, 4);
                    // InSector keeps the InRect layout but reads an angle at index 5 where the
                    // others read a width.
                    float _angle = (float)LuaAPI.lua_tonumber(L, 5);
                    float _bodyRange = (float)LuaAPI.lua_tonumber(L, 6);
                    float _radius = (float)LuaAPI.lua_tonumber(L, 7);
                    
                    bool gen_ret = MMO.SC.SCVUtil.InSector( _scv, _center, _dir, _range, _angle, _bodyRange, _radius );
                    LuaAPI.lua_pushboolean(L, gen_ret);
					
					
					
                    return 1;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
		
		[MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_RayCast_xlua_st_(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
                {
                    // Takes a single Vector2 at index 1 and no SCV, so a Lua caller passes only
                    // the screen-space position.
                    UnityEngine.Vector2 _mousePosition;translator.Get(L, 1, out _mousePosition);
                    
					int[] gen_ret = MMO.SC.SCVUtil.RayCast( _mousePosition );
					// The int array returned is pushed as one Lua value through the translator,
					// giving a single return value.
					translator.Push(L, gen_ret);
                    
					
                    
					
					
					
                    return 1;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
		
		[MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_RayCastWorld_xlua_st_(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
                {
                    UnityEngine.Vector3 _position;translator.Get(L, 1, out _position);
                    
					// Same shape as RayCast but reads a Vector3 at index 1 and calls RayCastWorld.
					int[] gen_ret = MMO.SC.SCVUtil.RayCastWorld( _position );
					translator.Push(L, gen_ret);
                    
					
                    
					
					
					
                    return 1;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
		
		[MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_RayCastRay_xlua_st_(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
                {
                    // A UnityEngine.Ray is read from index 1 through the translator, and its int
                    // array result is pushed the same way as the other two ray casts.
                    UnityEngine.Ray _ray;translator.Get(L, 1, out _ray);
                    
					int[] gen_ret = MMO.SC.SCVUtil.RayCastRay( _ray );
					translator.Push(L, gen_ret);
                    
					
                    
					
					
					
                    return 1;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
		
		[MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_FormatNum_xlua_st_(RealStatePtr L)
        {
            try {
            
            
                {
                    // Unlike the other numeric arguments, this one stays a double with no float
                    // narrowing. A missing or non-numeric argument still arrives as 0, so
                    // FormatNum receives 0.
                    double _num = LuaAPI.lua_tonumber(L, 1);
                    
					string gen_ret = MMO.SC.SCVUtil.FormatNum( _num );
					// The returned string is pushed as a Lua string, and the single value is
					// reported by the return of 1 below.
					LuaAPI.lua_pushstring(L, gen_ret);
					
					
					
                    return 1;
                }
                
            } catch(System.Exception gen_e) {
                // FormatNum's exceptions are handled the same way as every other wrapper's: they
                // are reported as a Lua error whose message starts with the "c# exception:"
                // prefix.
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
		
		
		
		
    }
}
