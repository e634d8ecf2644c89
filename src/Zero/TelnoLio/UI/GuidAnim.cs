/*
 * Moves this transform back and forth from a start point to an end point in a repeating loop until
 * Stop. Progress advances by speed units per frame, not by elapsed time.
 */
using UnityEngine;

namespace Zero.TelnoLio.UI {

    public class GuidAnim : MonoBehaviour {

        private bool _beginDrag = false;
        private Vector3 _startPos = Vector3.zero;
        private Vector3 _endPos = Vector3.zero;
        private int _dragTime = 0;
        private int _timer = 0;
        private int _speed = 5;
        private const int _dragUnitTime = 1;
        private Transform _tran = null;

        void Awake() {
            _tran = this.gameObject.transform;
            _beginDrag = false;
        }

        // Update is called once per frame
        void Update() {
            if(_beginDrag == true) {
                // For example, start (0,0,0), end (100,0,0) and speed 5 give _dragTime 100. The
                // frame where _timer is 100 shows the end point, and the next frame wraps to 0 and
                // jumps back to the start.
                if(_timer > _dragTime)
                    _timer = 0;


                float t = _timer / (float)_dragTime;
                _tran.localPosition = _startPos + t * (_endPos - _startPos);
                _timer += _speed;
            }
        }

        public void BeginDrag(Vector3 start, Vector3 end, int speed = 5) {
            _startPos = start;
            _endPos = end;
            Vector3 distance = _endPos - _startPos;
            _dragTime = (int)distance.magnitude;
            _speed = speed;
            _timer = 0;
            _beginDrag = true;
        }

        public void Stop() {
            _beginDrag = false;
        }
    }
}
