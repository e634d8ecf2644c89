/*
 * A parameter bag describing what an SCV should load: integer resource ids for the model,
 * material, animation, three weapons, wing and ride, plus a base height and radius and a
 * completion callback. Instances are pooled through SCVMgr.GenOB and RecycleOB and are consumed by
 * SCV.ReadyToWork.
 */
using System;
using UnityEngine;
using Zero.TelnoLio.Game;
using MMO.SC.Flag;


namespace MMO.SC
{
    public class OB
    {
        /// <summary>
        /// A zero here lets Larva take the size measured from its model instead.
        /// </summary>
        public float height = 0;
        public float radius = 0;

        public int modelPath = 0;
        public int matPath = 0;
        public int animPath = 0;
        public int oneWeaponPath = 0;
        public int oneWeaponMatPath = 0;
        public int twoWeaponPath = 0;
        public int twoWeaponMatPath = 0;
        public int threeWeaponPath = 0;
        public int threeWeaponMatPath = 0;
        public int wingPath = 0;
        public int wingMatPath = 0;
        public int wingAnimPath = 0;
        public int ridePath = 0;
        public int rideMatPath = 0;
        public int rideAnimPath = 0;

        public Action callback = null;

        #region Interface

        public OB()
        {

        }

        /// <summary>
        /// Resets every field to zero or null, so a pooled instance carries nothing over from its
        /// last use. It returns itself so GenOB can hand it out directly.
        /// </summary>
        public OB SetInfo()
        {
            height = 0;
            radius = 0;

            modelPath = 0;
            matPath = 0;
            animPath = 0;
            oneWeaponPath = 0;
            oneWeaponMatPath = 0;
            twoWeaponPath = 0;
            twoWeaponMatPath = 0;
            threeWeaponPath = 0;
            threeWeaponMatPath = 0;
            wingPath = 0;
            wingMatPath = 0;
            wingAnimPath = 0;
            ridePath = 0;
            rideMatPath = 0;
            rideAnimPath = 0;

            callback = null;
            return this;
        }

        #endregion
    }
}
