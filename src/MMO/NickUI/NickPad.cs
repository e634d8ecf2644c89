/*
 * Shows a floating panel above a character's head, with a health bar, a name row with a realm
 * icon, a title, two icons, an effect and a speech bubble. Gen starts an asynchronous prefab load.
 * Until OK attaches the prefab and PadDone wires up its children, each setter only caches its
 * arguments, and PadDone applies them later. After loading, setters change the widgets directly,
 * and RePos stacks the slots that are both requested and loaded. Update moves the root to the
 * bound SCV's head each frame and advances the health tween and bubble timer. Del hands the pad
 * back to NickMgr for reuse.
 */
using MMO.SC;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zero.TelnoLio.Game;
using Zero.TelnoLio.UI;
using Zero.TelnoLio.Utils;


namespace MMO.NickUI
{
	public class NickPad : BaseNickPad, ILen, ILoad
	{
		/// <summary>
		/// Size of every per-slot array. RePos walks indices 0 to 6, and PadDone fills each of them
		/// through the NickDefine idx constants.
		/// </summary>
		const int _num = 7;

		/// <summary>
		/// Picks the prefab path from NickDefine.resPath and is passed back to NickMgr when the pad
		/// is recycled.
		/// </summary>
		int _type = 0;

		GameObject _root = null;

		SCV _scv = null;

		/// <summary>
		/// Loader handle. This pad is given as both callback targets, so the loader later calls OK
		/// or Crash.
		/// </summary>
		DuckResult _dr = null;

		/// <summary>
		/// Becomes true once the prefab is attached. Every setter branches on it: apply now, or
		/// cache for PadDone.
		/// </summary>
		bool _done = false;

		bool _visible = true;

		GameObject _pad = null;

		Slider _bloodSlider = null;
		/// <summary>
		/// Seconds left in the health tween; zero means no tween is running.
		/// </summary>
		float _bloodTimer = 0.0f;
		/// <summary>
		/// Value the health tween ends at.
		/// </summary>
		float _targetRate = 0.0f;
		/// <summary>
		/// Current slider value. It is cached before the load and becomes the tween's starting
		/// point afterwards.
		/// </summary>
		float _rate = 1.0f;

		Text _text = null;                      //显示名字空间

        RectTransform _textRect = null;

		Text _text2 = null;                 //称号控件

        RectTransform _textRect2 = null;
        string _txt = "";                       //储存名字文字
		string _txt2 = "";                      //储存称号文字
		string _cloudTxt = "";                  //储存气泡文字

		int _bloodIndex = 0;                    //缓存血条资源序号
		int _atlasIndex = 0;                    //缓存队长标资源序号
		int _iconIndex = 0;                     //缓存队长标资源序号
		int _atlasIndex1 = 0;                   //缓存称号标资源序号
		int _iconIndex1 = 0;                    //缓存称号标资源序号
		int _realmAtlas = 0;                    //缓存境界图示转图集资源序号
		int _realmIcon = 0;                     //缓存境界图示资源序号
		float _realmScale = 0.0f;               //缓存境界图示资源缩放度
		int _effectIndex = 0;                   //缓存特效资源序号
		float _scale = 0.0f;
		float _scale1 = 0.0f;


		/// <summary>
		/// Seconds left before the bubble hides. Only CloudUpdate counts it down, and only after
		/// the load, so a bubble set early starts its countdown when the prefab is ready.
		/// </summary>
		float _cloudTime = 0.0f;
		bool _cloudShow = false;
		//------------------
		Image _realm = null;
        RectTransform _realmRect = null;

        Image _image = null;                    //队长标控件
        RectTransform _imageRect = null;

		Image _image1 = null;                   //称号标控件
        RectTransform _imageRect1 = null;

        LoadGoItem _effectItem = null;          //特效资源装载器

		GameObject _effect = null;              //特效

        TextMeshProUGUI _cloudText = null;
        RectTransform _cloudRect = null;
        GameObject _cloudBg = null;

		/// <summary>
		/// Vertical space each slot takes in RePos's stack. Slot 0 is fixed at 15; the others come
		/// from text or sprite sizes.
		/// </summary>
		float[] _height = null;               //各组件高度

		/// <summary>
		/// Slots the caller wants shown. A slot appears only when both this flag and its _ready
		/// flag are true.
		/// </summary>
		bool[] _show = null;                  //显示信息
		bool[] _ready = null;                 //可显示标记

		GameObject[] _goList = null;

		/// <summary>
		/// Last active state applied to each slot. RePos compares against it to skip redundant
		/// SetActive calls and to notice that the layout changed.
		/// </summary>
		bool[] _activeList = null;

		#region new/del/scv
		private NickPad() { }

		/// <summary>
		/// The constructor is private, so pads are made only here. The prefab load starts at once,
		/// and its completion later runs OK on this object.
		/// </summary>
		public static BaseNickPad Gen(int type)
		{
			NickPad bot = new NickPad();
			bot._root = NickMgr.Instance.GetRect();
			bot._done = false;
			bot._type = type;
			bot._dr = DuckLoadMgr.Instance.GenDuckResult(bot, bot, DuckDefine.ResType_UI);
			bot._dr.ReadyToWork(NickDefine.resPath[type]);
			return bot;
		}
		/// <summary>
		/// Attaches the root under tr and parks it 10000 units away until the first Update sets
		/// pos. It allocates _show and _ready, which PadDone writes to, so it has to run before OK.
		/// The fresh arrays are all false, so nothing is visible until SetShow.
		/// </summary>
		public BaseNickPad SetInfo(Transform tr)
		{
			_root.transform.SetParent(tr);
			_root.transform.localPosition = Vector3.one * -10000.0f;
			_root.transform.localScale = Vector3.one;
			_root.transform.localRotation = Quaternion.identity;
			_show = new bool[_num];
			_ready = new bool[_num];
			_bloodTimer = 0.0f;
			_cloudShow = false;

			// A reused pad that is already loaded is cleared in place. Only the name, realm, title
			// and cloud slots count as ready; the icon and effect slots wait for new sprites.
			if (_done)
			{
				_ready[NickDefine.idxName] = true;
				_ready[NickDefine.idxRealm] = true;
				_ready[NickDefine.idxTitle] = true;
                _ready[NickDefine.idxCloud] = true;

				_text.text = "";
				_textRect.sizeDelta = Vector2.zero;
				_text2.text = "";
				_textRect2.sizeDelta = Vector2.zero;

				_realm.gameObject.SetActive(false);
				_realmRect.sizeDelta = Vector2.zero;
				_image.gameObject.SetActive(false);
				_imageRect.sizeDelta = Vector2.zero;
				_image1.gameObject.SetActive(false);
				_imageRect1.sizeDelta = Vector2.zero;
				_cloudText.text = "";
				_cloudRect.sizeDelta = Vector2.zero;
				_cloudBg.gameObject.SetActive(false);

				RePos(true);
			}
			else
			{
				// The prefab is not loaded yet, so cached values from an earlier user are cleared;
				// otherwise PadDone would apply them.
				_txt = "";
				_txt2 = "";
				_realmAtlas = 0;
				_realmIcon = 0;
				_realmScale = 0.0f;
				_iconIndex = 0;
				_atlasIndex = 0;
				_iconIndex1 = 0;
				_atlasIndex1 = 0;
				_cloudTxt = "";
				_effectIndex = 0;
				_bloodIndex = 0;
				_rate = 1.0f;
			}

			return this;
		}
		public float scale { set { _root.transform.localScale = Vector3.one * value; } }
		public Vector3 pos
		{
			set
			{
				_root.transform.position = value;
				// Removes the local z after setting the world position, so the panel stays on its
				// parent's plane. For example, local (120, 80, 5) becomes (120, 80, 0).
				_root.transform.localPosition -= _root.transform.localPosition.z * Vector3.forward;
			}
		}

		public bool visible
        {
			get { return _visible; }
			set
			{
				_visible = value;
				_root.SetActive(_visible);
			}
        }
		/// <summary>
		/// Returns half of DuckDefine.loadDis whatever tr is.
		/// </summary>
		public float GetLen(Transform tr) { return DuckDefine.loadDis / 2.0f; }

		/// <summary>
		/// Loader callback. If the combined result is not a GameObject, Crash disposes the loader
		/// and _done stays false, so every setter keeps caching.
		/// </summary>
		public void OK()
		{
			_dr.Combine();
			if (_dr.ob is GameObject)
			{
				_done = true;
				_pad = _dr.ob as GameObject;
				_pad.transform.SetParent(_root.transform);
				_pad.transform.localPosition = Vector3.zero;
				_pad.transform.localScale = Vector3.one;
				_pad.transform.localRotation = Quaternion.identity;
				PadDone();
			}
			else Crash();
		}
		public void Crash(string log = "") { _dr.Dispose(); } 

		/// <summary>
		/// Unlinks the SCV, reactivates the root and drops the effect before pooling. The loaded
		/// prefab and _done are kept, so the next SetInfo takes its reuse branch.
		/// </summary>
		public void Del()
		{
			if (_scv != null) { _scv.myPad = null; _scv = null; }
			if (!visible) visible = true;
			if (_effect != null) { GameObject.DestroyImmediate(_effect); _effect = null; }
			if (_effectItem != null) { _effectItem.Dispose(); _effectItem = null; }
			NickMgr.Instance.RecycleNickPad(this, _root, _type);
		}

		/// <summary>
		/// Final teardown: detaches the widgets, returns the root rect to NickMgr and releases the
		/// loader.
		/// </summary>
		public void Destroy()
		{
			PadDel();
            NickMgr.Instance.RecycleRect(_root);
            _root = null;
			_pad = null;
			_dr.Del();
			_dr = null;
		}

		/// <summary>
		/// Links both ways, so Del can clear scv.myPad. Update reads _scv.headGo, so this must
		/// happen before the first Update.
		/// </summary>
		public void BindSCV(SCV scv)
		{
			_scv = scv;
			scv.myPad = this;
		}
		#endregion

		#region pad init
		/// <summary>
		/// The prefab's child order must match the NickDefine idx constants, because each slot is
		/// found by GetChild with its index. The sprite loads below finish later, and their
		/// callbacks resize the widget and call RePos.
		/// </summary>
		void PadDone()
		{
			_height = new float[_num]; _goList = new GameObject[_num]; _activeList = new bool[_num];

			_goList[NickDefine.idxName] = _pad.transform.GetChild(NickDefine.idxName).gameObject;
			_activeList[NickDefine.idxName] = true;
			_bloodSlider = _goList[NickDefine.idxName].transform.GetChild(0).GetComponent<Slider>();
			USpriteMgr.Instance.SetImageSprite(NickDefine.bgAtlas, NickDefine.bgName, _goList[NickDefine.idxName].transform.GetChild(0).GetChild(0).GetComponent<Image>(), NickDefine.prepareAtlas, NickDefine.prepareName);
			// The health sprite is changed only if an index was cached; otherwise the prefab's own
			// sprite stays.
			if (_bloodIndex != 0) USpriteMgr.Instance.SetImageSprite(NickDefine.bloodAtlas, StrForCS.GetStr(_bloodIndex), _goList[NickDefine.idxName].transform.GetChild(0).GetChild(1).GetChild(0).GetComponent<Image>(), NickDefine.prepareAtlas, NickDefine.prepareName);
			_bloodSlider.value = _rate;
			_height[NickDefine.idxName] = 15.0f;
			_ready[NickDefine.idxName] = true;

			_goList[NickDefine.idxRealm] = _pad.transform.GetChild(NickDefine.idxRealm).gameObject;
			_realm = _goList[NickDefine.idxRealm].transform.GetChild(1).GetComponent<Image>();
			_realmRect = _goList[NickDefine.idxRealm].transform.GetChild(1).GetComponent<RectTransform>();
			_realm.gameObject.SetActive(false);
			_activeList[NickDefine.idxRealm] = true;
			_text = _goList[NickDefine.idxRealm].transform.GetChild(0).GetComponent<Text>();
			_textRect = _goList[NickDefine.idxRealm].transform.GetChild(0).GetComponent<RectTransform>();
			_text.text = _txt;
            _textRect.sizeDelta = new Vector2(_text.preferredWidth, _text.preferredHeight);

            if (_realmIcon != 0)
			{
				USpriteMgr.Instance.SetImageSprite(StrForCS.GetStr(_realmAtlas), StrForCS.GetStr(_realmIcon), _realm, NickDefine.prepareAtlas, NickDefine.prepareName,
					() => 
					{
						_realm.gameObject.SetActive(true);
						// Uses the scale cached by SetRealm before the load.
						_realmRect.sizeDelta = new Vector2(_realm.preferredWidth * _realmScale, _realm.preferredHeight * _realmScale);
						ReRealm();
						RePos(true);
					}
				);
			}
			else
			{
				_realmRect.sizeDelta = Vector2.zero;
			}
            // Runs before any realm sprite arrives, so the text is placed for a zero-width icon
            // first. The sprite's callback runs ReRealm again with the real size.
            ReRealm();
            _ready[NickDefine.idxRealm] = true;

            _goList[NickDefine.idxTitle] = _pad.transform.GetChild(NickDefine.idxTitle).gameObject;
			_activeList[NickDefine.idxTitle] = true;
			_text2 = _goList[NickDefine.idxTitle].transform.GetChild(0).GetComponent<Text>();
			_textRect2 = _goList[NickDefine.idxTitle].transform.GetChild(0).GetComponent<RectTransform>();
			_text2.text = _txt2;
			_textRect2.sizeDelta = new Vector2(_text2.preferredWidth, _text2.preferredHeight);
			_height[NickDefine.idxTitle] = _text2.preferredHeight;
			_ready[NickDefine.idxTitle] = true;

			_goList[NickDefine.idxTitleIcon] = _pad.transform.GetChild(NickDefine.idxTitleIcon).gameObject;
			_activeList[NickDefine.idxTitleIcon] = true;
			_image = _goList[NickDefine.idxTitleIcon].transform.GetChild(0).gameObject.GetComponent<Image>();
            _imageRect = _goList[NickDefine.idxTitleIcon].transform.GetChild(0).gameObject.GetComponent<RectTransform>();
            // The title icon stays hidden until its sprite callback marks it ready. With no atlas
            // cached, it takes zero height.
            _ready[NickDefine.idxTitleIcon] = false;
			_image.gameObject.SetActive(false);
			if (_atlasIndex != 0)
			{
				USpriteMgr.Instance.SetImageSprite(StrForCS.GetStr(_atlasIndex), StrForCS.GetStr(_iconIndex), _image, NickDefine.prepareAtlas, NickDefine.prepareName, 
					() =>
					{
						_image.gameObject.SetActive(true);
						_height[NickDefine.idxTitleIcon] = _image.preferredHeight * _scale;
						_imageRect.sizeDelta = new Vector2(_image.preferredWidth * _scale, _image.preferredHeight * _scale);
						_ready[NickDefine.idxTitleIcon] = true;
						RePos();
					}
				);
			}
			else
			{
				_height[NickDefine.idxTitleIcon] = 0.0f;
			}

			_goList[NickDefine.idxEffect] = _pad.transform.GetChild(NickDefine.idxEffect).gameObject;
			_activeList[NickDefine.idxEffect] = true;
			// The effect slot is ready only after EffectOK receives a GameObject.
			_ready[NickDefine.idxEffect] = false;
			if (_effectIndex != 0)
			{
				if (_effectItem != null) _effectItem.Dispose();
				_effectItem = new LoadGoItem(StrForCS.GetStr(_effectIndex), EffectOK);
				_effectItem.StartLoad();
			}

			_goList[NickDefine.idxTeamIcon] = _pad.transform.GetChild(NickDefine.idxTeamIcon).gameObject;
			_activeList[NickDefine.idxTeamIcon] = true;
			_image1 = _goList[NickDefine.idxTeamIcon].transform.GetChild(0).gameObject.GetComponent<Image>();
            _imageRect1 = _goList[NickDefine.idxTeamIcon].transform.GetChild(0).gameObject.GetComponent<RectTransform>();
            _ready[NickDefine.idxTeamIcon] = false;
			_image1.gameObject.SetActive(false);
			if (_atlasIndex1 != 0)
			{
				USpriteMgr.Instance.SetImageSprite(StrForCS.GetStr(_atlasIndex1), StrForCS.GetStr(_iconIndex1), _image1, NickDefine.prepareAtlas, NickDefine.prepareName,
					() =>
					{
						_image1.gameObject.SetActive(true);
						_height[NickDefine.idxTeamIcon] = _image1.preferredHeight * _scale1;
						_imageRect1.sizeDelta = new Vector2(_image1.preferredWidth * _scale1, _image1.preferredHeight * _scale1);
						_ready[NickDefine.idxTeamIcon] = true;
						RePos();
					}
				);
			}

            _goList[NickDefine.idxCloud] = _pad.transform.GetChild(NickDefine.idxCloud).gameObject;
            // The bubble slot is always ready. Whether the bubble shows is decided by _cloudBg
            // being active and by _show.
            _ready[NickDefine.idxCloud] = true;
            _cloudBg = _goList[NickDefine.idxCloud].transform.GetChild(0).gameObject;
            _cloudText = _goList[NickDefine.idxCloud].transform.GetChild(0).GetChild(0).gameObject.GetComponent<TextMeshProUGUI>();
            _cloudRect = _goList[NickDefine.idxCloud].transform.GetChild(0).gameObject.GetComponent<RectTransform>();
            _cloudBg.SetActive(_cloudShow);
			_cloudText.text = _cloudTxt;
			// The bubble is 55 taller than its text and at least 115 wide. Text 60 wide gives
			// max(115, 90) = 115; text 200 wide gives 230.
			_height[NickDefine.idxCloud] = _cloudText.preferredHeight + 55.0f;
			_cloudRect.sizeDelta = new Vector2(Mathf.Max(115.0f, _cloudText.preferredWidth + 30.0f), _height[NickDefine.idxCloud]);
			// Forced, because no slot has a position yet.
			RePos(true);
		}
		void PadDel()
		{
			_bloodSlider = null;
			_text = null;
			if (_effect != null) { GameObject.DestroyImmediate(_effect); _effect = null; }
			if (_effectItem != null) { _effectItem.Dispose(); _effectItem = null; }
			_goList = null;
			_activeList = null;
		}
		#endregion

		#region public api
		/// <summary>
		/// Keeps the caller's array itself, not a copy, so later writes to it take effect without a
		/// relayout. It must have at least _num entries.
		/// </summary>
		public void SetShow(bool[] show)
		{
			_show = show;
			if (_done) RePos();
		}
		public void SetShow(int index, bool show)
		{
			if (_show[index] == show) return;
			_show[index] = show;
			if (_done) RePos();
        }
		
		/// <summary>
		/// After the load the sprite is applied but _bloodIndex is not updated, so only an index
		/// set before the load reaches PadDone.
		/// </summary>
		public void BloodIndex(int index)
        {
			if (_done) USpriteMgr.Instance.SetImageSprite(NickDefine.bloodAtlas, StrForCS.GetStr(index), _goList[NickDefine.idxName].transform.GetChild(0).GetChild(1).GetChild(0).GetComponent<Image>(), NickDefine.prepareAtlas, NickDefine.prepareName);
			else _bloodIndex = index;
        }
		/// <summary>
		/// A time of zero or less jumps straight to rate. Otherwise BloodUpdate moves from the
		/// current value to rate over time seconds. Before the load the time is ignored and the
		/// value is cached.
		/// </summary>
		public void SetBlood(float rate, float time)
		{
			if (_done)
			{
				if (time <= 0.0f)
				{
					_rate = rate; _bloodTimer = 0.0f;
					_bloodSlider.value = _rate;
				}
				else
				{
					_targetRate = rate; _bloodTimer = time;
                }
			}
			else
			{
				_rate = rate; _bloodTimer = 0.0f;
			}
		}
		public void SetText(string text)
		{
			if (_done)
			{
				_text.text = text;
                _textRect.sizeDelta = new Vector2(_text.preferredWidth, _text.preferredHeight);
                // The realm icon is placed by half the text width, so a new text also moves the
                // icon.
                ReRealm();
                RePos(true);
            }
			else _txt = text;
        }
		public void SetText2(string text)
        {
			if (_done)
			{
				_text2.text = text;
				_textRect2.sizeDelta = new Vector2(_text2.preferredWidth, _text2.preferredHeight);
				_height[NickDefine.idxTitle] = _text2.preferredHeight;
				RePos(true);
			}
			else _txt2 = text;
		}
		public void SetRealm(int realmAtlas, int realmIcon, float scale)
		{
			if (_done)
			{
				// The old icon is hidden until the new sprite arrives. An icon index of 0
				// collapses the icon so the text centres on its own.
				_realm.gameObject.SetActive(false);
				if (realmIcon != 0)
				{
					USpriteMgr.Instance.SetImageSprite(StrForCS.GetStr(realmAtlas), StrForCS.GetStr(realmIcon), _realm, NickDefine.prepareAtlas, NickDefine.prepareName,
						() =>
						{
							_realm.gameObject.SetActive(true);
							_realmRect.sizeDelta = new Vector2(_realm.preferredWidth * scale, _realm.preferredHeight * scale);
							ReRealm();
							RePos(true);
						}
					);
				}
				else
				{
					_realmRect.sizeDelta = Vector2.zero;
					ReRealm();
					RePos(true);
				}
			}
			else
			{
				_realmAtlas = realmAtlas;
				_realmIcon = realmIcon;
				_realmScale = scale;
			}
		}
		/// <summary>
		/// An atlas index of 0 leaves the slot not ready, so RePos hides it. Before the load the
		/// scale is cached along with the indices.
		/// </summary>
		public void SetIcon(int atlasIndex, int iconIndex, float scale)
        {
			if (_done)
			{
				_ready[NickDefine.idxTitleIcon] = false;
				_image.gameObject.SetActive(false);
				if (atlasIndex != 0)
				{
					USpriteMgr.Instance.SetImageSprite(StrForCS.GetStr(atlasIndex), StrForCS.GetStr(iconIndex), _image, NickDefine.prepareAtlas, NickDefine.prepareName,
						() =>
						{
							_image.gameObject.SetActive(true);
							_height[NickDefine.idxTitleIcon] = _image.preferredHeight * scale;
							_imageRect.sizeDelta = new Vector2(_image.preferredWidth * scale, _image.preferredHeight * scale);
							_ready[NickDefine.idxTitleIcon] = true;
							RePos(true);
						}
					);
				}
				else RePos();
			}
			else
            {
				_atlasIndex = atlasIndex;
				_iconIndex = iconIndex;
				_scale = scale;
            }
		}
		public void SetIcon1(int atlasIndex, int iconIndex, float scale)
        {
            if (_done)
            {

				_ready[NickDefine.idxTeamIcon] = false;
				_image1.gameObject.SetActive(false);
				if (atlasIndex != 0)
				{
					USpriteMgr.Instance.SetImageSprite(StrForCS.GetStr(atlasIndex), StrForCS.GetStr(iconIndex), _image1, NickDefine.prepareAtlas, NickDefine.prepareName,
						() =>
						{
							_image1.gameObject.SetActive(true);
							_height[NickDefine.idxTeamIcon] = _image1.preferredHeight * scale;
							_imageRect1.sizeDelta = new Vector2(_image1.preferredWidth * scale, _image1.preferredHeight * scale);
							_ready[NickDefine.idxTeamIcon] = true;
							RePos(true);
						}
					);
				}
				else RePos();
            }
            else
            {
				_atlasIndex1 = atlasIndex;
				_iconIndex1 = iconIndex;
				_scale1 = scale;
			}
        }
		/// <summary>
		/// Any earlier loader and effect are dropped first. If a new load yields no GameObject, the
		/// slot stays not ready.
		/// </summary>
		public void SetEffect(int effectIndex)
		{
			if (_done)
			{
				_ready[NickDefine.idxEffect] = false;
				if (_effectItem != null) _effectItem.Dispose();
				if (_effect != null) { GameObject.DestroyImmediate(_effect); _effect = null; }
				_effectItem = new LoadGoItem(StrForCS.GetStr(effectIndex), EffectOK);
				_effectItem.StartLoad();
			}
			else _effectIndex = effectIndex;
		}
		void EffectOK(UnityEngine.Object go)
		{
			_effect = go as GameObject;
			if (_effect != null)
			{
				_ready[NickDefine.idxEffect] = true;
				// The effect is parented under the title icon slot and given the pad's layer, so
				// it moves and renders with that slot.
				_effect.transform.SetParent(_pad.transform.GetChild(NickDefine.idxTitleIcon));
				_effect.transform.localScale = Vector3.one;
				_effect.transform.localPosition = Vector3.zero;
				DuckUtils.ApplyLayer(_effect.transform, _pad.layer);
				RePos();
			}
		}

		public void SetCloud(string txt, float time)
        {
			// These are set even before the load, so PadDone can show the bubble and CloudUpdate
			// can later count it down.
			_cloudShow = true;
			_cloudTime = time;
			if (_done)
			{
				_cloudText.text = txt;
				_height[NickDefine.idxCloud] = _cloudText.preferredHeight + 55.0f;
				_cloudRect.sizeDelta = new Vector2(Mathf.Max(115.0f, _cloudText.preferredWidth + 30.0f), _height[NickDefine.idxCloud]);
				_cloudBg.SetActive(_cloudShow);
				RePos(true);
			}
			else
            {
				_cloudTxt = txt;
            }
		}

		public void Update(float deltaTime, Camera main, Camera ui)
		{
			// The panel is positioned every frame, loaded or not, so an SCV must already be bound.
			pos = NickDefine.ScreenToCanvas(NickDefine.WorldToScreen(_scv.headGo.transform.position, main), ui);
			if (_done)
			{
				BloodUpdate(deltaTime);
				CloudUpdate(deltaTime);
			}
		}
		#endregion

		#region Inner Func
		void BloodUpdate(float deltaTime)
		{
			if (_bloodTimer > 0.0f)
			{
				if (_bloodTimer > deltaTime)
				{
					// Each frame closes the share deltaTime/_bloodTimer of the remaining gap,
					// which makes the change linear. From 1.0 toward 0.4 over 0.5s with dt 0.1:
					// 1.0 − 0.6×0.2 = 0.88, then 0.88 − 0.48×0.25 = 0.76. The last step snaps to
					// the target.
					_rate = ((_targetRate - _rate) * deltaTime / _bloodTimer) + _rate;
					_bloodTimer -= deltaTime;
                }
                else
                {
					_rate = _targetRate;
                    _bloodTimer = 0.0f;
				}

                _bloodSlider.value = _rate;
			}
		}
		void CloudUpdate(float deltaTime)
		{
			if (_cloudShow)
			{
				_cloudTime -= deltaTime;
                if (_cloudTime < 0.0f)
                {
					_cloudShow = false;
					// Only the bubble background is hidden; the slot keeps its space in RePos's
					// stack until _show changes.
					_cloudBg.SetActive(false);
                }
			}
		}
		/// <summary>
		/// Centres the icon and text as a pair: the text moves right by half the icon's width and
		/// the icon moves left by half the text's width. An icon 40 wide with text 100 wide puts
		/// the text at +20 and the icon at −50. The row is as tall as the taller of the two.
		/// </summary>
		void ReRealm()
		{
			_textRect.anchoredPosition3D = new Vector3(_realmRect.sizeDelta.x / 2.0f, 0.0f, 0.0f);
			_realmRect.anchoredPosition3D = new Vector3(-_text.preferredWidth / 2.0f, 0.0f, 0.0f);
            _height[NickDefine.idxRealm] = Mathf.Max(_text.preferredHeight, _realmRect.sizeDelta.y);
		}
		/// <summary>
		/// Stacks visible slots upward in index order, each centred in its own height; hidden slots
		/// take no space. Heights 15 and 20 put centres at 7.5 and 25. Without force, positions are
		/// rewritten only from the first slot whose visibility changed, so callers that change a
		/// height pass true.
		/// </summary>
		void RePos(bool force = false)
		{
			float startPos = 0.0f;
			bool recal = force;
			for (int i = 0; i < _num; ++i)
			{
				GameObject go = _goList[i];
				bool b = _show[i] && _ready[i];
				if (b != _activeList[i])
				{
					go.SetActive(b);
					_activeList[i] = b;
					recal = true;
				} 
				if (b)
				{
					if (recal) go.gameObject.transform.localPosition = new Vector3(0.0f, startPos + _height[i] / 2.0f, 0.0f);
					startPos += _height[i];
				}
			}
		}
		#endregion
	}
}
