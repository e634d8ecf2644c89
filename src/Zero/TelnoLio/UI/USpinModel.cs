/*
 * Rotates a model about the Y axis as the pointer is dragged horizontally, and raises onClick for
 * presses that barely move. SetTarget chooses the model and places the watching camera. rotateCam
 * positions that camera on a circle around its starting position and aims it at the target.
 * Without a target, OnDrag rotates mTrans, which Start sets to this transform.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using Zero.TelnoLio.Base;


namespace Zero.TelnoLio.UI
{
    public class USpinModel : EventTrigger
    {
        #region override
        
        private Transform target;// 被旋转的物体
        private Camera watchCamera;
        private float historyAngle = 0f;// x轴上记录的角度值
        public float speed = 1f;
        public Transform mTrans;
        public Vector3 cameraTrans;
        public float radius;

        /// <summary>
        /// 点击忽略，进入下滑动的范围内，认为是滑动操作
        /// </summary>
        private int clickIgnore_x = 3;
        private int clickIgnore_y = 3;
        public UnityEvent onClick;


        protected USpinModel() : base()
        {
         
            onClick = new UnityEvent();
        }

        // Use this for initialization
        void Start()
        {
            mTrans = transform;
        }

        public void SetClickIgnoreThreshold(int x, int y)
        {
            clickIgnore_x = x;
            clickIgnore_y = y;
        }

        /// <summary>
        /// Movement either way on each axis counts. For example, with threshold 3, moving from
        /// x=10 to x=14 or to x=6 counts as a drag.
        /// </summary>
        public bool IgnoreClick(Vector2 position,Vector3 pressPosition)
        {
            return Mathf.Abs(position.x - pressPosition.x) > clickIgnore_x ||
                Mathf.Abs(position.y - pressPosition.y) > clickIgnore_y;
        }

        public override void OnPointerClick(PointerEventData eventData)
        {
            base.OnPointerClick(eventData);
            // A click raises onClick only when the pointer stayed within the thresholds and no
            // drag was registered.
            if (!IgnoreClick(eventData.position, eventData.pressPosition) && !eventData.dragging)
            {
                onClick.Invoke();
            }
        }

        public void SetTarget(Transform tar,Camera cam)
        {
            target = tar;
            if (cam == null)
                return;
            watchCamera = cam;
            cameraTrans = watchCamera.transform.position;
            // Only the horizontal (x, z) distance between the target and the camera is used for
            // the radius.
            radius = Mathf.Sqrt((tar.position.x - cameraTrans.x) * (tar.position.x - cameraTrans.x) +
                            (tar.position.z - cameraTrans.z) * (tar.position.z - cameraTrans.z));
            // With an angle of 3.14, sin is about 0 and cos is about -1. rotateCam therefore puts
            // the camera about radius units along -z from its original position. The target is
            // turned to face 180 degrees.
            historyAngle = 3.14f;
            target.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));

            rotateCam(radius, historyAngle, watchCamera.transform, target);
        }

        public void rotateCam(float _radius,float _angle,Transform trans,Transform tar)
        {
            //旋转背后的摄像机
            trans.position = cameraTrans + new Vector3(Mathf.Sin(_angle) * _radius, 0, Mathf.Cos(_angle) * _radius);
            trans.LookAt(tar);
            // LookAt runs before the 1-unit lift, so the camera keeps the orientation it had at
            // the unlifted height.
            trans.position += new Vector3(0, 1, 0);
        }

        public override void OnDrag(PointerEventData eventData)
        {
            base.OnDrag(eventData);

            // x轴上的拖动绕Y轴旋转
            if (target != null)
            {
                // Each drag step turns the target by -0.5 × delta.x × speed degrees about the
                // parent's Y axis. For example, delta.x = 10 with speed 1 gives -5 degrees.
                target.localRotation = Quaternion.Euler(0f, -0.5f * eventData.delta.x * speed, 0f) * target.localRotation;
            }
            else
            {
                mTrans.localRotation=Quaternion.Euler (0f, -0.5f * eventData.delta.x * speed, 0f)*mTrans.localRotation;
            }
            
            
        }
        #endregion
    }
}
