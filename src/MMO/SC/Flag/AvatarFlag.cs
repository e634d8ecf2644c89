/*
 * Loads an avatar as a model plus a material through two DuckResults that report back to this
 * object, and tells the outer ILoad once both have called OK. ReadyToWork starts a load. Combine
 * then takes the model, picks a base, shader or flash material and puts it on the model's
 * renderer, caching renderer, animator and size in an AvatarInfo on the model. Integer shader
 * properties set through SetInt keep their earlier values, so _Knock can put them back before the
 * material is returned. Del hands the instance to SCVMgr for reuse, and SetInfo must run again
 * before it is used.
 */
using Zero.TelnoLio;
using Zero.TelnoLio.Base;
using Zero.TelnoLio.Game;
using Zero.TelnoLio.Utils;

using UnityEngine;

using System.Collections.Generic;

namespace MMO.SC.Flag {
	public class AvatarFlag : ILoad {
		/// <summary>
		/// The outer listener that receives OK once both parts are ready, and every Crash passed
		/// through.
		/// </summary>
		private ILoad _iLoad;

		private DuckResult _modelDr;
		private DuckResult _matDr;

		private bool _loading;
		private bool _load;
		private bool _done;
		/// <summary>
		/// Number of OK callbacks needed before the flag counts as done, one per DuckResult.
		/// </summary>
		private int _num;
		private int _count;

		private GameObject _model;
		private Renderer _render;
		private Animator _anim;
		private Material _mat;
		/// <summary>
		/// 0 selects the base material; any other value is turned into a shader name with GetStr.
		/// </summary>
		private int _shader;
		/// <summary>
		/// Maps a shader property name to its value from before this flag changed it (pre) and the
		/// value it should have (now).
		/// </summary>
		private Dictionary<string, MatValue> _setShaderIntList;

		private float _height = 0;
		private float _radius = 0;
		private bool _shared = true;
		private bool _flash = false;

		public AvatarFlag() {}

		public AvatarFlag SetInfo(ILen iLen, ILoad iLoad) {
			_iLoad = iLoad;

			_modelDr = DuckLoadMgr.Instance.GenDuckResult(iLen, this, DuckDefine.ResType_Normal);
			_matDr = DuckLoadMgr.Instance.GenDuckResult(iLen, this, DuckDefine.ResType_Normal);
			_num = 2;
			_shader = 0;
			_shared = true;
			_flash = false;
			return this;
		}

		public bool load {
			get {
				return _load;
			}
		}

		public bool modelLoad {
			get {
				return _modelDr.load;
			}
		}

		public bool done {
			get {
				return _done;
			}
		}

		public GameObject model {
			get {
				return _model;
			}
		}

		public Animator anim {
			get {
				return _anim;
			}
		}

		public Material mat {
			get {
				return _mat;
			}
		}

		public float height {
			get {
				return _height;
			}
			set {
				_height = value;
			}
		}
		public float radius {
			get {
				return _radius;
			}
			set {
				_radius = value;
			}
		}

		public void SetShader(int shader, bool shared = true, bool flash = false) {
			// Nothing happens unless one of the three settings changes. The material is swapped
			// only once the load is done and the material object exists; otherwise the new
			// settings are kept for Combine to use.
			if(shader != _shader || _shared != shared || _flash != flash) {
				_shader = shader;
				_shared = shared;
				_flash = flash;
				if(_done && _matDr.res_ob != null) {
					// The renderer is detached and the old material gets its pre ints back and is
					// restored before a new one is fetched, so the old one is not still in use when
					// it goes back.
					if(_render != null && _mat != null)
						_render.sharedMaterial = null;
					if(_mat != null) {
						if(_setShaderIntList != null) {
							var iter = _setShaderIntList.GetEnumerator();
							while(iter.MoveNext())
								_mat.SetInt(iter.Current.Key, iter.Current.Value.pre);
						}
						_matDr.duckMat.RestoreMaterial(_mat);
					}
					if(!flash) {
						if(_shader == 0)
							_mat = _matDr.duckMat.GetBaseMaterial(_shared);
						else
							_mat = _matDr.duckMat.GetShaderMaterial(_shader.GetStr(), _shared);
					}
					else
						_mat = _matDr.duckMat.GetFlash();
					// The set ints go onto the new material, with pre values taken from it.
					if(_setShaderIntList != null) {
						var iter = _setShaderIntList.GetEnumerator();
						var values = new Dictionary<string, MatValue>();
						while(iter.MoveNext()) {
							// pre is read from the new material, or is 0 where it lacks the
							// property, so a later _Knock restores what this material had before.
							values[iter.Current.Key] = new MatValue(_mat.HasProperty(iter.Current.Key) ? _mat.GetInt(iter.Current.Key) : 0, iter.Current.Value.now);
							_mat.SetInt(iter.Current.Key, iter.Current.Value.now);
						}
						_setShaderIntList = values;
					}
					if(_render != null)
						_render.sharedMaterial = _mat;
				}
			}
		}

		public void SetInt(string name, int value) {
			if(_setShaderIntList == null)
				_setShaderIntList = new Dictionary<string, MatValue>();
			// Keeps the value from before the first change as pre, so _Knock can put it back on the
			// material before returning it.
			if(_mat != null)
				_setShaderIntList[name] = new MatValue(_setShaderIntList.ContainsKey(name) ? _setShaderIntList[name].pre : _mat.GetInt(name), value);
			else
				_setShaderIntList[name] = new MatValue(0, value);
			// With no material yet, the value is stored with pre 0 and is only applied when
			// Combine picks a material.
			if(_mat != null)
				_mat.SetInt(name, value);
		}

		public void SetBurn(int shader, float time, float delay) {
			// Adds a DisappearPro that, after the delay, switches this flag to the given unshared
			// shader and fades its tint alpha.
			if(_mat != null && _model != null)
				_model.AddComponent<DisappearPro>().Init(this, shader, time, delay);
		}

		public void ReadyToWork(int modelIndex, int matIndex) {
			// _loading stays false while both DuckResults start, so an OK that arrives during
			// those calls only counts. The _Done call at the end then fires the outer OK if both
			// have already counted.
			_loading = false;
			_done = false;
			_count = 0;

			_modelDr.ReadyToWork(modelIndex);
			_matDr.ReadyToWork(matIndex);

			_loading = true;
			// True if either part reports load; Knock and Combine check this before acting.
			_load = _modelDr.load || _matDr.load;
			
			_Done();
		}

		public void OK() {
			// Each DuckResult calls this once it is ready; with _num at 2, the second call
			// completes the load.
			_count++;
			_Done();
		}

		public void Crash(string log = "") {
			_iLoad.Crash(log);
		}

		public void Knock() {
			// Does nothing unless load is set and Combine has not yet run since ReadyToWork.
			if(!_load)
				return;
			if(!_loading)
				return;
			_Knock();
		}

		public void Combine() {
			if(!_load)
				return;
			if(!_loading)
				return;
			// Clearing _loading also keeps any later OK from firing the outer OK again.
			_loading = false;
			_modelDr.Combine();
			_matDr.Combine();
			// A null model object leaves everything untouched. A model of another type, or a
			// material object that is not a Material, is reported through Crash and its path is
			// logged.
			if(_modelDr.ob is GameObject) {
				_model = _modelDr.ob as GameObject;
				// If the material object is null, the model is kept but no material, renderer or
				// size is set up.
				if(_matDr.ob != null) {
					if(_matDr.ob is Material) {
						if(!_flash) {
							if(_shader == 0)
								_mat = _matDr.duckMat.GetBaseMaterial(_shared);
							else
								_mat = _matDr.duckMat.GetShaderMaterial(_shader.GetStr(), _shared);
						}
						else
							_mat = _matDr.duckMat.GetFlash();
						// pre comes from the freshly chosen material rather than being carried
						// over, so _Knock resets exactly the values this material had before
						// SetInt changed them.
						if(_setShaderIntList != null) {
							var iter = _setShaderIntList.GetEnumerator();
							var values = new Dictionary<string, MatValue>();
							while(iter.MoveNext()) {
								if(_mat.HasProperty(iter.Current.Key))
									values[iter.Current.Key] = new MatValue(_mat.GetInt(iter.Current.Key), iter.Current.Value.now);
								else
									values[iter.Current.Key] = new MatValue(0, iter.Current.Value.now);
								_mat.SetInt(iter.Current.Key, iter.Current.Value.now);
							}
							_setShaderIntList.Clear();
							_setShaderIntList = values;
						}

						// 这里开始，data认证
						var info = _model.GetComponent<AvatarInfo>();
						// Size is computed only when AvatarInfo is added here; a model that
						// already carries one reuses its cached renderer, animator and size.
						bool created = false;
						if(info == null) {
							info = _model.AddComponent<AvatarInfo>();
							// 处理render
							_render = _model.transform.FindRender();
							// 添加数据
							info.render = _render;
							// 处理anim
							_anim = _model.transform.FindAnim();
							// 添加数据
							info.anim = _anim;

							created = true;
						}
						else {
							_render = info.render;
							_anim = info.anim;
						}

						if(_render != null) {
							// 开启材质
							_render.sharedMaterial = _mat;
							// 计算碰撞盒

							if(created) {
								if(_render is SkinnedMeshRenderer) {
									var trans = _render.gameObject.transform;
									var extents = (_render as SkinnedMeshRenderer).localBounds.extents;
									// Extents are rotated and then scaled per axis by the
									// renderer's local transform. Height is twice the vertical
									// extent and radius is the larger horizontal one. For extents
									// (0.5, 1, 0.5), no rotation and scale (2, 1, 2), this gives
									// (1, 1, 1), so height 2 and radius 1.
									extents = trans.localRotation * extents;
									extents = new Vector3(extents.x * trans.localScale.x, extents.y * trans.localScale.y, extents.z * trans.localScale.z);
									info.height = Mathf.Abs(extents.y) * 2;
									info.radius = Mathf.Max(Mathf.Abs(extents.x), Mathf.Abs(extents.z));
								}
								else if(_render is MeshRenderer) {
									var filter = _render.gameObject.GetComponent<MeshFilter>();
									if(filter != null) {
										var trans = _render.gameObject.transform;
										var extents = filter.sharedMesh.bounds.extents;
										extents = trans.localRotation * extents;
										extents = new Vector3(extents.x * trans.localScale.x, extents.y * trans.localScale.y, extents.z * trans.localScale.z);
										info.height = Mathf.Abs(extents.y) * 2;
										info.radius = Mathf.Max(Mathf.Abs(extents.x), Mathf.Abs(extents.z));
									}
								}
							}
						}
						else {
							_iLoad.Crash();
							ZLogger.Error("({0}) no render", _modelDr.using_path);
						}
					}
					else {
						_iLoad.Crash();
						ZLogger.Error("({0}) is not Material", _matDr.using_path);
					}
				}
			}
			else {
				if(_modelDr.ob != null) {
					_iLoad.Crash();
					ZLogger.Error("({0}) is not GameObject", _modelDr.using_path);
				}
			}
		}

		/// <summary>
		/// Copies the size cached on the model's AvatarInfo into height and radius, and leaves them
		/// unchanged when there is no AvatarInfo or renderer.
		/// </summary>
		public void CalcSize() {
			// 这里开始，data认证
			var info = _model.GetComponent<AvatarInfo>();
			if(info != null && _render != null) {
				_height = info.height;
				_radius = info.radius;
			}
		}

		public void Dispose() {
			_loading = false;
			_done = false;
			_load = false;
			_count = 0;
			_height = 0;
			_radius = 0;
			_shader = 0;
			_shared = true;
			_flash = false;
			// _Knock runs before the DuckResults are disposed, because it still reads
			// _matDr.duckMat, and before the ints are dropped, because it puts them back.
			_Knock();
			if(_setShaderIntList != null) {
				_setShaderIntList.Clear();
				_setShaderIntList = null;
			}
			_modelDr.Dispose();
			_matDr.Dispose();
		}

		/// <summary>
		/// Unlike Dispose, this also drops both DuckResults and the outer listener and recycles the
		/// flag, so it cannot be used until SetInfo recreates them.
		/// </summary>
		public void Del() {
			_Knock();
			if(_setShaderIntList != null) {
				_setShaderIntList.Clear();
				_setShaderIntList = null;
			}
			_iLoad = null;
			_modelDr.Del();
			_modelDr = null;
			_matDr.Del();
			_matDr = null;
			SCVMgr.Instance.RecycleAvatarFlag(this);
		}

		/// <summary>
		/// Undoes what Combine set up: detaches the material from the renderer, puts back every pre
		/// value, returns the material through RestoreMaterial and clears the model references.
		/// </summary>
		private void _Knock() {
			if(_render != null && _mat != null)
				_render.sharedMaterial = null;
			if(_mat != null) {
				if(_setShaderIntList != null) {
					var iter = _setShaderIntList.GetEnumerator();
					while(iter.MoveNext())
						_mat.SetInt(iter.Current.Key, iter.Current.Value.pre);
				}
				_matDr.duckMat.RestoreMaterial(_mat);
			}
			if(_model != null) {
				// The fade component is removed at once because its Update reads the flag's
				// material, which is about to be cleared.
				var disappear = _model.GetComponent<DisappearPro>();
				if(disappear != null)
					GameObject.DestroyImmediate(disappear);
			}
			_model = null;
			_render = null;
			_mat = null;
		}

		private void _Done() {
			if(!_loading)
				return;
			// Fires only while _loading is set, that is, between the end of ReadyToWork and
			// Combine.
			if(_count == _num) {
				_done = true;
				_iLoad.OK();
			}
		}
	}

	/// <summary>
	/// Cached on the model, so a reused model skips the renderer and animator search and the size
	/// calculation in Combine.
	/// </summary>
	public class AvatarInfo : MonoBehaviour {
		public Renderer render = null;
		public Animator anim = null;
		public float radius = 0;
		public float height = 0;
	}

	/// <summary>
	/// After the delay, switches the flag to the given unshared shader and sets the burn texture, a
	/// red burn colour and cutout 0. It then raises cutout linearly to 1 over the set time and
	/// removes itself.
	/// </summary>
	public class BurnPro : MonoBehaviour{
		public const string burnName = "_BurnTex";
		public const string burnColor = "_BurnColor";
		public const string cutout = "_Cutout";

		private AvatarFlag _flag;
		private Texture _texture;
		private float _time;
		private float _timer;
		private float _delay;
		private int _shader;

		public void Init(AvatarFlag flag, int shader, Texture texture, float time, float delay){
			_flag = flag;
			_shader = shader;
			_texture = texture;
			_time = time;
			_timer = 0;
			_delay = delay;
		}

		void Update(){
			if(_delay >= 0) {
				_delay -= Time.deltaTime;
				// Setup runs on the frame the countdown first drops below zero, so a delay of 0
				// sets up on the first Update.
				if(_delay < 0) {
					_flag.SetShader(_shader, false, false);
					_flag.mat.SetTexture(burnName, _texture);
					_flag.mat.SetColor(burnColor, Color.red);
					_flag.mat.SetFloat(cutout, 0);
				}
			}
			else {
				_timer += Time.deltaTime;
				if(_timer < _time){
					// For a time of 2 with 0.5 seconds elapsed, cutout is 0.25.
					_flag.mat.SetFloat(cutout, _timer / _time);
				}
				else{
					_flag.mat.SetFloat(cutout, 1);
					GameObject.DestroyImmediate(this);
				}
			}
		}
	}

	/// <summary>
	/// After the delay, switches the flag to the given unshared shader and sets the tint alpha to
	/// 0.5. It then lowers the alpha linearly to 0 over the set time and removes itself.
	/// </summary>
	public class DisappearPro : MonoBehaviour {
		public const string colorName = "_TintColor";

		private AvatarFlag _flag;
		private float _time;
		private float _timer;
		private float _delay;
		private int _shader;

		public void Init(AvatarFlag flag, int shader, float time, float delay) {
			_flag = flag;
			_shader = shader;
			_time = time;
			_timer = 0;
			_delay = delay;
		}

		void Update() {
			if(_delay >= 0) {
				_delay -= Time.deltaTime;
				if(_delay < 0) {
					_flag.SetShader(_shader, false, false);
					_flag.mat.SetColor(colorName, new Color(1, 1, 1, 0.5f));
				}
			}
			else {
				_timer += Time.deltaTime;
				if(_timer < _time) {
					// Alpha is 0.5 minus half the elapsed fraction, so halfway through the time it
					// is 0.25.
					_flag.mat.SetColor(colorName, new Color(1, 1, 1, 0.5f - _timer / _time / 2));
				}
				else {
					_flag.mat.SetColor(colorName, new Color(1, 1, 1, 0));
					GameObject.DestroyImmediate(this);
				}
			}
		}
	}
}
