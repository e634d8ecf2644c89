/*
 * Moves a Zealot in one of three exclusive modes: Shift eases it to a point over a fixed time,
 * MoveTo walks it to one point at _speed, and MoveList walks it through waypoints. Each starter
 * clears the other modes and replaces the callback. Update advances whichever mode is set, and the
 * callback runs once when that mode finishes.
 */
using UnityEngine;

using System;

namespace MMO.SC.Flag {
	public class MoveFlag {
		private Zealot _scv;

		private Action _callback;

		private Vector3 _nowPos;

		private float _speed;

		private bool _move;
		private Vector3 _dest;

		private bool _moveList;
		private Vector3[] _destList;
		private int _index;
		private int _length;

		private bool _shift;
		private float _shiftTimer;
		private Vector3 _shiftDest;

		public MoveFlag() { }

		public MoveFlag SetInfo(Zealot scv) {
			_scv = scv;
			_move = false;
			_moveList = false;
			_shift = false;
			_speed = 5;
			return this;
		}

		public bool shift {
			get {
				return _shift;
			}
		}

		public bool moving {
			get {
				return _move || _moveList;
			}
		}

		/// <summary>
		/// The callback is cleared before it is invoked, so a callback that starts a new move keeps
		/// its new callback.
		/// </summary>
		private void _DoCallBack() {
			if(_callback != null) {
				var callback = _callback;
				_callback = null;
				callback();
			}
		}

		/// <summary>
		/// 改变移动速度
		/// </summary>
		/// <param name="speed"></param>
		public void ChangeSpeed(float speed) {
			_speed = speed;
		}

		/// <summary>
		/// 修正式的位移
		/// </summary>
		/// <param name="dest">目标位置</param>
		public void Shift(Vector3 dest, float time, Action callback){
			_shift = true;
			_move = false;
			_moveList = false;
			_shiftTimer = time;
			_shiftDest = dest;
			_callback = callback;
		}

		/// <summary>
		/// 移动到目标点
		/// </summary>
		/// <param name="dest">目标位置</param>
		public void MoveTo(Vector3 dest, Action callback) {
			_move = true;
			_shift = false;
			_moveList = false;
			_nowPos = _scv.pos;
			_dest = dest;
			_callback = callback;

			// 朝向目标方向
			if((dest - _nowPos).sqrMagnitude > 0.001f)
				_scv.dir = dest - _nowPos;

			_scv.SetMixValue(1f, 0.25f);
		}

		/// <summary>
		/// 移动到目标点
		/// </summary>
		/// <param name="dest">目标位置</param>
		public void MoveList(Vector3[] dest, Action callback) {
			_moveList = true;
			_shift = false;
			_move = false;
			_nowPos = _scv.pos;
			_destList = dest;
			_length = dest.Length - 1;
			_index = 0;
			_callback = callback;

			// 朝向目标方向
			if((dest[0] - _nowPos).sqrMagnitude > 0.001f)
				_scv.dir = dest[0] - _nowPos;

			_scv.SetMixValue(1f, 0.25f);
		}

		public void ForceStop() {
			_move = false;
			_moveList = false;
			_shift = false;
			_callback = null;
			// 关闭动画
			_scv.SetMixValue(0, 0.25f);
		}

		public void Stop() {
			// Unlike ForceStop, this leaves a running Shift in place.
			_move = false;
			_moveList = false;
			_callback = null;
			// 关闭动画
			_scv.SetMixValue(0, 0.25f);
		}

		public void Update(float deltaTime) {
			if(_shift)
				_Shift(deltaTime);
			// Modes are checked in order, so a Shift callback that starts MoveTo or MoveList makes
			// that move run in the same Update.
			if(_move)
				_Move(deltaTime);
			if(_moveList)
				_MoveList(deltaTime);
		}

		private void _Shift(float deltaTime){
			if(deltaTime < _shiftTimer) {
				// Lerping by the frame's share of the remaining time gives an evenly paced
				// straight path: with 1 second left and a 0.25 second frame, a quarter of the
				// remaining gap is covered.
				_scv.pos = Vector3.Lerp(_scv.pos, _shiftDest, deltaTime / _shiftTimer);
				_shiftTimer -= deltaTime;
			}
			else {
				_shift = false;
				_scv.pos = _shiftDest;
				_DoCallBack();
			}
		}

		private void _Move(float deltaTime) {
			// Time to arrive at _speed. For 10 units at speed 5 that is 2 seconds, so a 0.5 second
			// frame lerps a quarter of the way, 2.5 units, which is speed times the frame.
			var time = Vector3.Distance(_nowPos, _dest) / _speed;
			if(deltaTime >= time) {
				_scv.pos = _dest;
				_move = false;
				// 关闭动画
				_scv.SetMixValue(0, 0.25f);

				_DoCallBack();
			}
			else {
				_nowPos = Vector3.Lerp(_nowPos, _dest, deltaTime / time);
				_scv.pos = _nowPos;
			}
		}

		private void _MoveList(float deltaTime) {
			var time = Vector3.Distance(_nowPos, _destList[_index]) / _speed;
			if(deltaTime >= time) {
				// _length is the last index, so reaching it ends the list.
				if(_index == _length) {
					_scv.pos = _destList[_index];
					_moveList = false;
					// 关闭动画
					_scv.SetMixValue(0, 0.25f);

					_DoCallBack();
				}
				else {
					_nowPos = _destList[_index];
					_index++;

					// 朝向目标方向
					if((_destList[_index] - _destList[_index - 1]).sqrMagnitude > 0.001f)
						_scv.dir = _destList[_index] - _destList[_index - 1];

					// The frame time left after reaching a waypoint is spent on the next segment,
					// after turning the Zealot to face it.
					_MoveList(deltaTime - time);
				}
			}
			else {
				_nowPos = Vector3.Lerp(_nowPos, _destList[_index], deltaTime / time);
				_scv.pos = _nowPos;
			}
		}

		public void Del() {
			_scv = null;
			_callback = null;
			_destList = null;
			SCVMgr.Instance.RecycleMoveFlag(this);
		}
	}
}
