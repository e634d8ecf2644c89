/*
 * When marked active, logs an error on destruction naming the object's slash-separated hierarchy
 * path from the root down, plus every line collected through Desc.
 */
using UnityEngine;
using Zero.TelnoLio.Base;

public class GoPro : MonoBehaviour {
	private bool _active;
	private string _desc;

	public void Active(bool active) {
		_active = active;
	}

	public void Desc(string desc) {
		_desc = _desc + desc + "\n";
	}

	void OnDestroy() {
		if(_active) {
			var node = transform;
			var path = node.name;
			node = node.parent;
			while(node != null) {
				path = node.name + "/" + path;
				node = node.parent;
			}
			ZLogger.Error("是谁杀了我 " + path + "\n 记住我的遗言: " + _desc);
		}
	}
}
