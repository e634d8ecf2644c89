/*
 * SCVMgr is a singleton that pools the SC objects: OB parameter bags, SCVs per type, and avatar,
 * anim, move and jump flags. Instance stays null until Init runs. Every Gen method pops from its
 * queue when the matching counter is positive and re-initialises the object through its SetInfo;
 * otherwise it builds a new one. Every Recycle method pushes the object back and increments the
 * counter, so each counter tracks its queue's length. The pool root transform is where fresh SCV
 * GameObjects are parented.
 */
using System.Collections.Generic;
using UnityEngine;
using Zero.TelnoLio.Game;
using MMO.SC.Flag;

namespace MMO.SC
{
    public class SCVMgr
    {
        static SCVMgr _instance = null;

        private SCVMgr() 
        {
            // The pool root is parented under UMainData.keepme_tr and placed at the origin.
            _scvPool = new GameObject().transform;
            _scvPool.SetParent(UMainData.keepme_tr);
            _scvPool.position = Vector3.zero;

            _obCount = 0;
            _obList = new Queue<OB>();

            // There is one queue and one counter per SCV type id, so ids must stay below SCVNum.
            _scvCount = new int[SCDefine.SCVNum];
            _scvList = new Queue<SCV>[SCDefine.SCVNum];

            for (int i = 0; i < SCDefine.SCVNum; i++)
            {
                _scvCount[i] = 0;
                _scvList[i] = new Queue<SCV>();
            }

            _avatarCount = 0;
            _avatarList = new Queue<AvatarFlag>();

            _animCount = 0;
            _animList = new Queue<AnimFlag>();

            _moveCount = 0;
            _moveList = new Queue<MoveFlag>();

            _jumpCount = 0;
            _jumpList = new Queue<JumpFlag>();
        }

        public static SCVMgr Instance { get { return _instance; } }

        public static void Init()
        {
            // Each call replaces the instance, discarding the previous pools.
            _instance = new SCVMgr();
        }

        public Transform scvPool { get { return _scvPool; } }

        public void Destroy()
        {
            _obList.Clear();
            _obList = null;

            for (int i = 0; i < SCDefine.SCVNum; i++)
            {
                _scvList[i].Clear();
                _scvList[i] = null;
            }
            _scvList = null;

            _avatarList.Clear();
            _avatarList = null;

            _animList.Clear();
            _animList = null;

            // Destroying the root also destroys any child GameObjects still parented under it.
            GameObject.DestroyImmediate(_scvPool.gameObject);
        }

        public OB GenOB()
        {
            if (_obCount > 0)
            {
                _obCount--;
                return _obList.Dequeue().SetInfo();
            }
            return new OB().SetInfo();
        }

        public void RecycleOB(OB ob)
        {
            // Only the callback is cleared here. The other fields are reset by SetInfo when GenOB
            // hands the object out again.
            ob.callback = null;

            _obCount++;
            _obList.Enqueue(ob);
        }

        public SCV GenSCV(byte scvType)
        {
            // scvType must be below SCVNum, or the array index throws.
            if (_scvCount[scvType] > 0)
            {
                _scvCount[scvType]--;
                return _scvList[scvType].Dequeue().SetInfo();
            }

            // Types without a case, including SCVType, get a plain SCV. Zealot and Larva are built
            // as their own subclasses so that their SetInfo overrides run.
            switch (scvType)
            {
                case SCDefine.ZealotType:
                    return new Zealot().SetInfo();
                case SCDefine.LarvaType:
                    return new Larva().SetInfo();
            }

            return new SCV().SetInfo();
        }

        public void RecycleSCV(SCV scv)
        {
            // The queue is chosen by the instance's own type id, not by the type it was requested
            // as.
            byte scvType = scv.GetSCVType();

            _scvCount[scvType]++;
            _scvList[scvType].Enqueue(scv);
        }

        public AvatarFlag GenAvatarFlag(ILen iLen, ILoad iLoad)
        {
            if (_avatarCount > 0)
            {
                _avatarCount--;
                return _avatarList.Dequeue().SetInfo(iLen, iLoad);
            }
            return new AvatarFlag().SetInfo(iLen, iLoad);
        }

        public void RecycleAvatarFlag(AvatarFlag flag)
        {
            _avatarCount++;
            _avatarList.Enqueue(flag);
        }

        public AnimFlag GenAnimFlag(ILen iLen, ILoad iLoad)
        {
            if (_animCount > 0)
            {
                _animCount--;
                return _animList.Dequeue().SetInfo(iLen, iLoad);
            }
            return new AnimFlag().SetInfo(iLen, iLoad);
        }

        public void RecycleAnimFlag(AnimFlag flag)
        {
            _animCount++;
            _animList.Enqueue(flag);
        }

        public MoveFlag GenMoveFlag(Zealot scv) 
        {
            if (_moveCount > 0)
            {
                _moveCount--;
                return _moveList.Dequeue().SetInfo(scv);
            }
            return new MoveFlag().SetInfo(scv);
        }

        public void RecycleMoveFlag(MoveFlag flag)
        {
            _moveCount++;
            _moveList.Enqueue(flag);
        }

        public JumpFlag GenJumpFlag(SCV scv)
        {
            if (_jumpCount > 0)
            {
                _jumpCount--;
                return _jumpList.Dequeue().SetInfo(scv);
            }
            return new JumpFlag().SetInfo(scv);
        }

        public void RecycleJumpFlag(JumpFlag flag)
        {
            _jumpCount++;
            _jumpList.Enqueue(flag);
        }

        // 场景节点
        private Transform _scvPool;

        // 以下为ob池
        private Queue<OB> _obList;
        private int _obCount;

        // 以下为场景中SCV池
        private Queue<SCV>[] _scvList;
        private int[] _scvCount;

        // 以下为Avatar池
        private Queue<AvatarFlag> _avatarList;
        private int _avatarCount;

        // 以下为Anim池
        private Queue<AnimFlag> _animList;
        private int _animCount;

        // 以下为Move池
        private Queue<MoveFlag> _moveList;
        private int _moveCount;

        // 以下为Jump池
        private Queue<JumpFlag> _jumpList;
        private int _jumpCount;
    }
}
