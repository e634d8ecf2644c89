/*
 * Animates a warning marker. CircleWarning and RectWarning size the first child to the warned
 * area, then Update grows its inner indicator, that child's second child, from nothing to full
 * size over the given time. Disabling the object stops the animation.
 */
using UnityEngine;
using System;

namespace MMO.SC.Flag {
    public class WarningPro:MonoBehaviour{
        
		private bool active = false;

		private Action<float> func;
		private float time = 0;
		private float timer = 0;
		private float baseLen;
		private Transform tr;
		private Vector3 baseVec;

		private void CircleFunc(float deltaTime) {
			timer += deltaTime;
			if(timer < time){
				tr.localScale = timer / time * Vector3.one;
			}
			else {
				tr.localScale = Vector3.one;
				active = false;
			}
		}

		private void RectFunc(float deltaTime) {
			timer += deltaTime;
			// At fraction f, the indicator's z scale is f and its z position is baseLen times (f -
			// 1), moving from -baseLen at the start to 0 at the end; at f = 0.5 it sits at
			// -baseLen / 2.
			if(timer < time) {
				// 大小是自己加上场上的1
				tr.localScale = Vector3.forward * (timer / time) + baseVec;
				// 位置是自己的现在的大小减去场上的
				tr.localPosition = Vector3.forward * baseLen * (timer / time - 1);
			}
			else {
				tr.localScale = Vector3.one;
				tr.localPosition = Vector3.zero;
				active = false;
			}
		}

		public void CircleWarning(float time, float range, float radius){
			active = true;

			func = CircleFunc;
			tr = gameObject.transform.GetChild(0).GetChild(1);
			// A uniform scale of range / radius maps the marker's radius onto the warned range.
			gameObject.transform.GetChild(0).localScale = range * (1 / radius) * Vector3.one;
			gameObject.transform.GetChild(0).localPosition = Vector3.zero;
			this.time = time;
			timer = 0;
		}

		public void RectWarning(float time, float range1, float range2, float length){
			active = true;

			func = RectFunc;
			baseLen = length / 2;
			baseVec = Vector3.up + Vector3.right;
			tr = gameObject.transform.GetChild(0).GetChild(1);
			// c2/c1 = r2/r1 = l2/l1
			gameObject.transform.GetChild(0).localScale = new Vector3(range2 * (1 / length),  0, range1 * (1 / length));
			// Placed forward by half of range1, so its centre sits halfway along range1.
			gameObject.transform.GetChild(0).localPosition = new Vector3(0, 0, range1 / 2);
			this.time = time;
			timer = 0;
		}

		private void Update(){
			if(active)
				func(Time.deltaTime);
		}

		void OnDisable() {
			active = false;
		}
    }
}
