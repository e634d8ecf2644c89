/*
 * Larva is the SCV subtype that loads one model through a pooled AvatarFlag and can jump through a
 * pooled JumpFlag, both taken from SCVMgr in SetInfo. Loading is gated: ReadyToWork hands the
 * model and material ids to the avatar, and _Done assembles the model only once _loading is set
 * and _OK has been counted _num times. _Combine parents the model, sizes the body from the OB
 * values or from the model, then lets the base class run the load callback.
 */
using System;
using UnityEngine;
using Zero.TelnoLio.Game;
using MMO.SC.Flag;

namespace MMO.SC
{
    public class Larva : SCV
    {
        private GameObject _model;
        private AvatarFlag _avatar;
        private JumpFlag _jump;

        bool _loading;
        int _num;
        int _count;

        #region Interface

        public Larva()
        {

        }

        public override SCV SetInfo()
        {
            _avatar = SCVMgr.Instance.GenAvatarFlag(this, this);
            _jump = SCVMgr.Instance.GenJumpFlag(this);
            // A single OK signal is enough for the model to be combined.
            _num = 1;
             return base.SetInfo();
        }

        public void StartToJump(float speed, float up_a, float time, float down_a, Transform tr, Action callback)
        {
            _jump.StartToJump(speed, up_a, time, down_a, tr, callback);
        }

        private void _Knock()
        {
        }

        #endregion

        #region Implement

        protected override void _OK()
        {
            _count++;
            _Done();
        }

        protected override void _Done()
        {
            // This stops the _Done call made inside base.ReadyToWork, which runs before the avatar
            // has been given its paths.
            if (_loading == false)
                return;

            if (_count == _num)
                _Combine();
        }

        protected override void _Dispose()
        {
            _Knock();
            _avatar.Dispose();
            base._Dispose();
        }

        protected override void _Combine()
        {
            _Knock();
            _avatar.Knock();
            _avatar.Combine();

            _model = _avatar.model;
            if (_model != null)
            {
                _model.transform.SetParent(gameObject.transform);
                _model.transform.localPosition = Vector3.zero;
                _model.transform.localRotation = Quaternion.identity;
                _model.transform.localScale = Vector3.one;
                _avatar.CalcSize();

                // A nonzero size from the OB wins, and zero falls back to the model's measured
                // size. For example, OB height 0 with a model height of 1.8 gives height 1.8.
                if (_s_height == 0) _s_height = _avatar.height;
                height = _s_height;
                if (_s_radius == 0) _s_radius = _avatar.radius;
                radius = _s_radius;
            }
            else
                Crash("模型不存在");

            // After Crash, the base call still fires the callback and then disposes.
            base._Combine();
        }

        public override void Update(float deltaTime)
        {
            _jump.Update(deltaTime);

            base.Update(deltaTime);
        }

        public override void Del()
        {
            _Knock();
            _avatar.Del();
            _avatar = null;
            _jump.Del();
            _jump = null;

            // The base call recycles this instance into the LarvaType pool through GetSCVType. The
            // flags released above are generated again by SetInfo when the instance is reused.
            base.Del();
        }

        public override void ReadyToWork(OB ob)
        {
            _loading = false;
            _count = 0;

            // RecycleOB only nulls the callback, so modelPath and matPath, read two lines below,
            // still hold the caller's values.
            base.ReadyToWork(ob);

            _avatar.ReadyToWork(ob.modelPath, ob.matPath);
            
            _loading = true;
            _Done();
        }

        #endregion

        #region Need Instance
        public override byte GetSCVType()
        {
            return SCDefine.LarvaType;
        }

        #endregion
    }

}
