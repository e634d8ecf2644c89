/*
 * Builds and animates one floating number. GetNum lays out the prefix icons and digit images side
 * by side under a pooled root, Fly picks a NickDefine step by level, and Update moves and scales
 * the root through that step's phases each frame. The root follows a world anchor projected
 * through the main camera onto the UI camera, plus an accumulated offset. Del returns the images,
 * the root and the instance itself to NickMgr's pools, in the order they were taken.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Zero.TelnoLio.UI;
using Zero.TelnoLio.Game;

namespace MMO.NickUI
{
    public class NickOne
    {
        private Queue<GameObject> _super;
        private Queue<GameObject> _num;
        private GameObject _root;
        private int _preIndex;
        private int[] _superList;
        private List<int> _numList;

        private Vector3 _from;
        private Vector3 _to;
        private Vector3 _speed;
        private Vector3 _baseSpeed;
        private Vector3 _baseScale;
        private int _index;
        private NickStep _step;
        private float _time;
        /// <summary>
        /// _time is the remaining time of the current phase, and _scale holds the a, b and c
        /// coefficients of its scale curve.
        /// </summary>
        private float[] _scale;

        public NickOne() {
            _super = new Queue<GameObject>();
            _num = new Queue<GameObject>();
            _numList = new List<int>();
        }

        public NickOne SetInfo(Transform tr) {
            _root = NickMgr.Instance.GetRect();
            _root.transform.SetParent(tr);
            _root.transform.localPosition = Vector3.zero;
            _root.transform.localScale = Vector3.one;
            _root.transform.localRotation = Quaternion.identity;
            _index = 0;
            return this;
        }

        /// <summary>
        /// Sets the world position, then removes the local z so the root stays on its parent's
        /// plane.
        /// </summary>
        public Vector3 pos {
            set {
                _root.transform.position = value;
                _root.transform.localPosition -= _root.transform.localPosition.z * Vector3.forward;
            }
        }

        public NickOne GetNum(int value, int preIndex, int[] super, bool showZero) {
            _superList = super;
            _preIndex = preIndex;
            // Digits are stored least significant first, so 305 gives [5, 0, 3]. Zero or negative
            // values add a single 0, and only when showZero is set. The list is expected to be
            // empty here, since Del clears it.
            if (value > 0) {
                while (value > 0) {
                    _numList.Add(value % 10);
                    value /= 10;
                }
            }
            else {
                if (showZero) _numList.Add(0);
            }

            float w = 0;
            float h = 0;
            if (super.Length > 0) {
                // Each image's left edge is placed at the running width w, so its centre sits at w
                // plus half its width.
                for (int i = 0, imax = super.Length; i < imax; i++) {
                    GameObject go = NickMgr.Instance.GetImage(super[i]);
                    _super.Enqueue(go);
                    var size = go.GetComponent<RectTransform>().sizeDelta;
                    go.transform.SetParent(_root.transform);
                    go.transform.localPosition = new Vector3(size.x / 2 + w, 0, 0);
                    go.transform.localScale = Vector3.one;
                    go.transform.localRotation = Quaternion.identity;
                    w += size.x;
                    h = size.y > h ? size.y : h;
                }
            }
            for (int i = _numList.Count - 1; i >= 0; i--) {
                // Digit sprites use the id preIndex + digit, so ten consecutive ids starting at
                // preIndex must be registered. The loop runs from the last entry so that the most
                // significant digit is placed leftmost.
                GameObject go = NickMgr.Instance.GetImage(_preIndex + _numList[i]);
                _num.Enqueue(go);
                var size = go.GetComponent<RectTransform>().sizeDelta;
                go.transform.SetParent(_root.transform);
                go.transform.localPosition = new Vector3(size.x / 2 + w, 0, 0);
                go.transform.localScale = Vector3.one;
                go.transform.localRotation = Quaternion.identity;
                w += size.x;
                h = size.y > h ? size.y : h;
            }
            _root.GetComponent<RectTransform>().sizeDelta = new Vector2(w, h);
            // Shifting every child by half the total width centres the row on the root. For
            // example, widths 20 and 30 give centres 10 and 35, which become -15 and 10.
            w /= 2;
            for (int i = _root.transform.childCount - 1; i >= 0; i--) _root.transform.GetChild(i).localPosition -= w * Vector3.right;
            return this;
        }

        public void Fly(Vector3 from, Vector3 speed, int level, float scale) {
            _from = from;
            _to = Vector3.zero;
            pos = Vector3.one * -1000;
            _baseSpeed = speed;
            _step = NickDefine.step[level];
            _index = 0;
            _baseScale = scale * Vector3.one;
            _time = _step.time[_index];
            _speed = _step.speed[_index];
            // Vector3.one in a step marks a phase that moves along the caller's direction.
            if (_speed == Vector3.one) _speed = _baseSpeed;
            _scale = new float[3] { _step.scale[_index, 0], _step.scale[_index, 1], _step.scale[_index, 2] };
        }

        public bool Update(float deltaTime, Camera main, Camera ui) {
            // Within a phase, the offset grows by speed and the scale follows the quadratic in the
            // remaining time. The position is recomputed from the world anchor each frame, so the
            // number follows its target on screen.
            if (deltaTime < _time)
            {
                _to += _speed * deltaTime;
                _time -= deltaTime;
                _root.gameObject.transform.localScale = _baseScale * (_scale[0] * _time * _time + _scale[1] * _time + _scale[2]);
                pos = NickDefine.ScreenToCanvas(NickDefine.WorldToScreen(_from, main), ui) + _to;
                return false;
            }
            else
            {
                // A frame that reaches the end of a phase first spends the remaining _time, then
                // carries the leftover into the next phase recursively. With 0.1s left in level
                // 0's first phase and deltaTime 0.25, 0.15s of the next 0.3s phase is left. After
                // the last phase it returns true without repositioning.
                _to += _speed * _time;
                deltaTime -= _time;
                _index++;
                if (_index == _step.step) return true;
                else {
                    _time = _step.time[_index];
                    _speed = _step.speed[_index];
                    if (_speed == Vector3.one) _speed = _baseSpeed;
                    _scale = new float[3] { _step.scale[_index, 0], _step.scale[_index, 1], _step.scale[_index, 2] };
                    return Update(deltaTime, main, ui);
                }
            }
        }

        public void Del() {
            // Images are dequeued in the order GetNum queued them and returned under the same ids:
            // prefix icons first, then digits from the most significant. This sends each image
            // back to its own id's pool.
            for (int i = 0, imax = _superList.Length; i < imax; i++) NickMgr.Instance.RecycleImage(_superList[i], _super.Dequeue());
            _superList = null;
            _super.Clear();
            for (int i = _numList.Count - 1; i >= 0; i--) NickMgr.Instance.RecycleImage(_numList[i] + _preIndex, _num.Dequeue());
            _num.Clear();
            _numList.Clear();
            NickMgr.Instance.RecycleRect(_root);
            _root = null;
            // Puts this instance into the NickOne pool, so callers must drop their reference after
            // Del.
            NickMgr.Instance.RecycleNickOne(this);
        }
    }
}
