/*
 * Moves an SCV through a two-phase jump: a rise with a given speed and acceleration for a set
 * time, then a fall under a second acceleration timed to return to the start height. Meanwhile the
 * ground position eases toward an optional target transform, and the callback runs once when the
 * fall ends.
 */
using UnityEngine;

using System;

namespace MMO.SC.Flag {
    public class JumpFlag {
	private SCV _scv;

	private Vector3 _pos;

	private float _height;

	private float _v1;
	private float _a1;
	private float _t1;
	private float _a2;
	private float _t2;

	private Transform _tr;
	private float _t;
	private Action _callback;

	private bool _jump = false;
	private float _timer = 0;

	public JumpFlag() {}

	public JumpFlag SetInfo(SCV scv) {
		_scv = scv;
		return this;
	}

	public void StartToJump(float speed, float up_a, float time, float down_a, Transform tr, Action callback) {
		_jump = true;

		_v1 = speed;
		_a1 = up_a;
		_t1 = time;

		_tr = tr;

		// Peak height, then fall time t2 = sqrt(2h / down_a). For speed 4, up_a -2, time 1 and
		// down_a 6, h is 3 and t2 is 1. _height is then reset to 0 because it holds the base
		// offset of the current phase.
		_height = _v1 * _t1 + .5f * _a1 * _t1 * _t1;
		_a2 = down_a;
		_t2 = Mathf.Sqrt(2f * _height / _a2);

		_height = 0;
	
		_pos = _scv.pos;
		_t = _t1 + _t2;
		_timer = 0;
		_callback = callback;
	}

	public void Update(float deltaTime) {
		if(_jump) {
			_timer += deltaTime;
			if(_timer < _t1) {
				// 慢慢向目标点接近
				if(_tr != null) {
					_pos = Vector3.Lerp(_pos, _tr.position, deltaTime / _t);
					_t-= deltaTime;
				}

				// 到了相应高度
				_scv.pos = _pos + (_height + _v1 * _timer + .5f * _a1 * _timer * _timer) * Vector3.up;
			}
			else {
				if(_tr != null) {
					if(_height == 0) {
						// 慢慢向目标点接近
						_pos = Vector3.Lerp(_pos, _tr.position, deltaTime / _t);
						_t-= deltaTime;
					}
					else {
						_pos = _tr.position;
					}
				}

				// 到了相应高度
				_scv.pos = _pos + (_height + _v1 * _t1 + .5f * _a1 * _t1 * _t1) * Vector3.up;
				// Switches to the fall: the peak becomes the base height, with velocity 0 and
				// acceleration -down_a over t2. The leftover frame time is replayed so none is
				// lost at the switch.
				if(_t2 > 0) {
					_height = _v1 * _t1 + .5f * _a1 * _t1 * _t1;

					float remain  = _timer - _t1;

					_v1 = 0;
					_a1 = -_a2;
					_t1 = _t2;
					_timer = 0;

					_t2 = 0;

					Update(remain);
				}
				else {
					_jump = false;
					var callback = _callback;
					_callback = null;
					callback();
				}
			}
		}
	}

	public void Del() {
		_jump = false;
		_scv = null;
		_callback = null;
		SCVMgr.Instance.RecycleJumpFlag(this);
	}
    }
}
