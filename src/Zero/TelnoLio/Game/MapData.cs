/*
 * Holds one map load request for MapItem: the scene, cache, nav mesh, nav mesh link and minimap
 * paths, a completion callback, and flags for scene activation and path-finding data.
 */
using System;
using UnityEngine;

namespace Zero.TelnoLio.Game
{
    public class MapData
    {
        public string CachePath = null;
        public string MapPath = null;
        public string NavMeshPath = null;
        public string NavMeshLinkPath = null;
        public string MinimapPath = null;
        public Vector3 Center = new Vector3();
        public int Width = 0;
        public int Height = 0;
        public Action CallBack = null;
        public bool AfterLoadActive = false;
        public bool EffectNavMesh = true;

        public void AddCallBack(Action callBack)
        {
            if (CallBack == null)
                CallBack = callBack;
            else
                CallBack += callBack;
        }

        /// <summary>
        /// Clears only the paths and callback; Center, Width, Height and both flags keep their
        /// values.
        /// </summary>
        public void Reset()
        {
            CachePath = null;
            MapPath = null;
            NavMeshPath = null;
            NavMeshLinkPath = null;
            MinimapPath = null;
            CallBack = null;
        }
    }
}
