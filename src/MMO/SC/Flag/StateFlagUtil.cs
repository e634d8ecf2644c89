/*
 * Builds lookup tables between animator state IDs and Base Layer state hashes from a Lua table of
 * state names to IDs. It then rewrites that table so both the names and the IDs map to hashes.
 * Init must run before Hash2ID or ID2Hash, whose dictionaries are null until then.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using XLua;
using Zero.TelnoLio.Utils;
using Zero.TelnoLio.Base;
using Zero.TelnoLio.Game;

namespace MMO.SC.Flag
{
    public static class StateFlagUtil
    {
        #region 状态类型

        /// <summary>
        /// Returns -1 for an unknown hash.
        /// </summary>
        public static int Hash2ID(int hash) {
            int id;
            if(!HashToStateID.TryGetValue(hash, out id)) id = -1;
            return id;
        }
        
        /// <summary>
        /// Returns -1 for an unknown ID.
        /// </summary>
        public static int ID2Hash(int id) {
            int hash;
            if(!StateIDToHash.TryGetValue(id, out hash)) hash = -1;
            return hash;
        }
        
        public static int StandID = 0;
        
        public static int CityStandID = 0;
        
        public static int RideID = 0;
        
        private static Dictionary<Int32, Int32> HashToStateID;
        
        private static Dictionary<int, int> StateIDToHash;
        
        public static LuaTable Init(LuaTable table) {
            
            List<String> stateList = new List<string>();
            // All keys are collected before the loop starts setting entries on the same table.
            foreach(var key in table.GetKeys<string>()) {
                stateList.Add(key);
            }
            string[] keys = stateList.ToArray();
            int length = keys.Length;
            HashToStateID = new Dictionary<int, int>();
            StateIDToHash = new Dictionary<int, int>();
            for(int i = 0; i < length; i++) {
                var id = table.Get<int>(keys[i]);
                var hash = Animator.StringToHash("Base Layer."+keys[i]);
                // Add throws on a repeated hash or ID, so every state name and every ID must be
                // unique.
                HashToStateID.Add(hash, id);
                StateIDToHash.Add(id, hash);
                // The name key and the ID key now both hold the hash, so the returned table no
                // longer maps names to IDs.
                table.Set(keys[i], Animator.StringToHash("Base Layer."+keys[i]));
                table.Set(id, Animator.StringToHash("Base Layer."+keys[i]));
                
                ZLogger.Info("{0} : {1} => {2}", keys[i], id, hash);
            }
            return table;
        }

        #endregion
    }
}
