/*
 * Drives a nameplate of seven stacked rows: a blood slider, a realm icon beside name text, title
 * text, a title icon, an effect slot, a team icon and a bubble. Gen starts an asynchronous prefab
 * load, and until OK receives a GameObject and sets _done, every setter only caches its value.
 * PadDone then applies the cached values. After that, setters write straight to the widgets and
 * call RePos, which stacks the rows that are both shown and ready. BindSCV must come before
 * Update, which follows the bound head and runs the blood and bubble timers. Del pools the
 * instance for SetInfo to reuse, while Destroy tears it down.
 */
using Zero.TelnoLio.Utils;
using Zero.TelnoLio.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zero.TelnoLio.Game;
using MMO.SC;
using System;

namespace MMO.NickUI {
    public class NickPad1 : BaseNickPad, ILen, ILoad {
        /// <summary>
        /// Row count. Every per-row array has this length and is indexed by the seven NickDefine
        /// idx constants, so those constants must lie in 0..6.
        /// </summary>
        const int _num = 7;

        /// <summary>
        /// Index into NickDefine.resPath chosen in Gen, and handed back to NickMgr.RecycleNickPad
        /// in Del.
        /// </summary>
        int _type = 0;
        GameObject _root;
        SCV _scv;
        DuckResult _dr;
        /// <summary>
        /// Set only in OK once a GameObject arrives. It decides whether a setter caches its value
        /// or applies it to the widgets.
        /// </summary>
        bool _done;

        bool _visible = true;
        float _rate = 1f;
        /// <summary>
        /// Values cached while loading, which PadDone copies into the widgets.
        /// </summary>
        string _txt = "";
        string _txt2 = "";
        string _cloudTxt = "";
        GameObject _pad;
        Slider _bloodSlider;
        /// <summary>
        /// Seconds left in the current blood animation. Zero means _rate is final; _targetRate is
        /// where a running animation ends.
        /// </summary>
        float _bloodTimer;
        float _targetRate;

        TextMeshProUGUI _text;
        RectTransform _textRect;
        TextMeshProUGUI _text2;
        RectTransform _textRect2;

        /// <summary>
        /// Blood fill sprite index. Zero leaves the prefab's sprite as it is.
        /// </summary>
        int _bloodIndex;
        

        /// <summary>
        /// Title icon atlas and sprite. An atlas of 0 means no icon.
        /// </summary>
        int _atlasIndex;
        int _iconIndex;

        int _atlasIndex1;
        int _iconIndex1;

        /// <summary>
        /// Realm icon. An icon of 0 means none, and the row shrinks to the text alone.
        /// </summary>
        int _realmAtlas;
        int _realmIcon;
        float _realmScale;

        int _effectIndex;

        /// <summary>
        /// Size multipliers for the title icon (_scale) and the team icon (_scale1) sprites.
        /// </summary>
        float _scale;
        float _scale1;

        /// <summary>
        /// Seconds the bubble has left. The countdown only runs once the pad has loaded.
        /// </summary>
        float _cloudTime;
        bool _cloudShow;

        Image _realm;
        RectTransform _realmRect;
        Image _image;
        RectTransform _imageRect;
        Image _image1;
        RectTransform _imageRect1;
        LoadGoItem _effectItem;
        GameObject _effect;
        TextMeshProUGUI _cloudText;
        RectTransform _cloudRect;
        GameObject _cloudBg;

        /// <summary>
        /// Per-row layout state: _height is the space RePos allots, _show is the caller's request
        /// and _ready means the row's content has loaded.
        /// </summary>
        float[] _height;
        bool[] _show;
        bool[] _ready;

        /// <summary>
        /// _goList holds child i of the pad for row i. _activeList mirrors each row's last
        /// SetActive, so RePos only toggles a row when its state changes.
        /// </summary>
        GameObject[] _goList;
        bool[] _activeList;

        private NickPad1() { }

        /// <summary>
        /// Takes a root rect from NickMgr and starts loading the prefab for type. The pad only
        /// exists once the load reports back through OK, so code running before then must rely on
        /// the caching setters.
        /// </summary>
        public static BaseNickPad Gen(int type) {
            NickPad1 nick = new NickPad1();
            nick._root = NickMgr.Instance.GetRect();
            nick._done = false;
            nick._type = type;
            nick._dr = DuckLoadMgr.Instance.GenDuckResult(nick, nick);
            nick._dr.ReadyToWork(NickDefine.resPath[type]);
            return nick;
        }

        /// <summary>
        /// Parents the root under tr and parks it at -10000 on every axis until the first pos
        /// update. The fresh _show and _ready arrays leave every row hidden until SetShow is
        /// called.
        /// </summary>
        public BaseNickPad SetInfo(Transform tr) {
            _root.transform.SetParent(tr);
            _root.transform.localPosition = Vector3.one * -10000;
            _root.transform.localScale = Vector3.one;
            _root.transform.localRotation = Quaternion.identity;
            _show = new bool[_num];
            _ready = new bool[_num];
            _bloodTimer = 0;
            _cloudShow = false;
            // Reused pad: the text and bubble rows come back ready but blank. The title icon,
            // effect and team icon rows stay not ready, so they stay hidden until a new load
            // finishes.
            if (_done) {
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
            } else {

                // Not loaded yet: clear the cached values, so PadDone applies empty text and,
                // through its zero checks, no icons or effect.
                _txt = "";
                _txt2 = "";

                _realmAtlas = 0;
                _realmIcon = 0;
                _realmScale = 0;

                _iconIndex = 0;
                _atlasIndex = 0;
                _iconIndex1 = 0;
                _atlasIndex1 = 0;
                _cloudTxt = "";
                _effectIndex = 0;
                _bloodIndex = 0;
                _rate = 1f;
            }
            return this;
        }

        /// <summary>
        /// Uniform scale on the root, replacing the 1 set in SetInfo.
        /// </summary>
        public float scale { set { _root.transform.localScale = Vector3.one * value; } }

        /// <summary>
        /// Sets the world position, then removes the local z so the plate stays on the canvas
        /// plane: a local position of (12, 40, 7) becomes (12, 40, 0).
        /// </summary>
        public Vector3 pos {
            set {
                _root.transform.position = value;
                _root.transform.localPosition -= _root.transform.localPosition.z * Vector3.forward;
            }
        }

        /// <summary>
        /// Activates or deactivates the whole root. Del restores true before pooling.
        /// </summary>
        public bool visible {
            get { return _visible; }

            set {
                _visible = value;
                _root.SetActive(_visible);
            }
        }

        /// <summary>
        /// Returns half of DuckDefine.loadDis, whatever tr is.
        /// </summary>
        public float GetLen(Transform tr) {
            return DuckDefine.loadDis / 2;
        }

        /// <summary>
        /// Load completion. Only a GameObject result makes the pad usable; anything else goes to
        /// Crash, _done stays false and the setters keep caching.
        /// </summary>
        public void OK() {
            _dr.Combine();
            if (_dr.ob is GameObject) {
                _done = true;
                _pad = _dr.ob as GameObject;
                _pad.transform.SetParent(_root.transform);
                _pad.transform.localPosition = Vector3.zero;
                _pad.transform.localScale = Vector3.one;
                _pad.transform.localRotation = Quaternion.identity;
                PadDone();
            } else Crash();
        }

        /// <summary>
        /// Disposes the loader. _done is not touched, so the instance keeps caching values.
        /// </summary>
        public void Crash(string log = "") {
            _dr.Dispose();
        }

        /// <summary>
        /// Ends the current use and gives the instance back to NickMgr. Unlike Destroy, it keeps
        /// the loaded _pad and _dr for reuse.
        /// </summary>
        public void Del() {
            // Clears both directions of the link so the old SCV no longer points at this pad.
            if (_scv != null) {
                _scv.myPad = null;
                _scv = null;
            }

            // A pooled pad goes back active, so its next owner starts out visible.
            if (!visible) visible = true;

            if (_effect != null) {
                UnityEngine.Object.DestroyImmediate(_effect);
                _effect = null;
            }

            if (_effectItem != null) {
                _effectItem.Dispose();
                _effectItem = null;
            }

            NickMgr.Instance.RecycleNickPad(this, _root, _type);
        }

        /// <summary>
        /// Full teardown: drops the row references, returns the root rect to NickMgr and deletes
        /// the loader. With _root and _dr null, the instance can't be used again.
        /// </summary>
        public void Destroy() {
            PadDel();
            NickMgr.Instance.RecycleRect(_root);
            _root = null;
            _pad = null;
            _dr.Del();
            _dr = null;
        }

        /// <summary>
        /// Links both ways. Update reads _scv.headGo, so this must run before the first Update.
        /// </summary>
        public void BindSCV(SCV scv) {
            _scv = scv;
            scv.myPad = this;
        }

        /// <summary>
        /// Runs from OK after a load. It finds each row by child index, applies the cached values,
        /// starts sprite and effect loads whose callbacks finish their rows, then lays everything
        /// out.
        /// </summary>
        void PadDone() {
            _height = new float[_num];
            _goList = new GameObject[_num];
            _activeList = new bool[_num];

            _goList[NickDefine.idxName] = _pad.transform.GetChild(NickDefine.idxName).gameObject;
            // Starting every _activeList entry at true makes the first RePos call SetActive(false)
            // on each row that is not both shown and ready.
            _activeList[NickDefine.idxName] = true;
            _bloodSlider = _goList[NickDefine.idxName].transform.GetChild(0).GetComponent<Slider>();
            USpriteMgr.Instance.SetImageSprite(
                NickDefine.bgAtlas,
                NickDefine.bgName,
                _goList[NickDefine.idxName].transform.GetChild(0).GetChild(0).GetComponent<Image>(),
                NickDefine.prepareAtlas,
                NickDefine.prepareName
                );
            if(_bloodIndex != 0)
                USpriteMgr.Instance.SetImageSprite(
                    NickDefine.bloodAtlas,
                    _bloodIndex.GetStr(),
                    _goList[NickDefine.idxName].transform.GetChild(0).GetChild(1).GetChild(0).GetComponent<Image>(),
                    NickDefine.prepareAtlas,
                    NickDefine.prepareName
                    );
            _bloodSlider.value = _rate;
            // The blood row gets a fixed height of 15.
            _height[NickDefine.idxName] = 15f;
            _ready[NickDefine.idxName] = true;

            _goList[NickDefine.idxRealm] = _pad.transform.GetChild(NickDefine.idxRealm).gameObject;
            _realm = _goList[NickDefine.idxRealm].transform.GetChild(1).GetComponent<Image>();
            _realmRect = _goList[NickDefine.idxRealm].transform.GetChild(1).GetComponent<RectTransform>();
            _realm.gameObject.SetActive(false);
            _activeList[NickDefine.idxRealm] = true;
            _text = _goList[NickDefine.idxRealm].transform.GetChild(0).GetComponent<TextMeshProUGUI>();
            _textRect = _goList[NickDefine.idxRealm].transform.GetChild(0).GetComponent<RectTransform>();
            _text.text = _txt;
            _textRect.sizeDelta = new Vector2(_text.preferredWidth, _text.preferredHeight);
            // The realm sprite loads asynchronously. When it arrives, its rect is sized by
            // _realmScale, the icon and text are re-centered, and the rows are repositioned.
            if (_realmIcon != 0) {
                USpriteMgr.Instance.SetImageSprite(
                        _realmAtlas.GetStr(),
                        _realmIcon.GetStr(),
                        _realm,
                        NickDefine.prepareAtlas,
                        NickDefine.prepareName,
                        delegate () {
                            _realm.gameObject.SetActive(true);
                            _realmRect.sizeDelta = new Vector2(_realm.preferredWidth * _realmScale, _realm.preferredHeight * _realmScale);
                            ReRealm();
                            RePos(true);
                        }
                        );
                
            } else {
                _realmRect.sizeDelta = Vector2.zero;
            }
            // Lays out the text alone for now; the callback above redoes this once the icon size
            // is known.
            ReRealm();
            _ready[NickDefine.idxRealm] = true;

            _goList[NickDefine.idxTitle] = _pad.transform.GetChild(NickDefine.idxTitle).gameObject;
            _activeList[NickDefine.idxTitle] = true;
            _text2 = _goList[NickDefine.idxTitle].transform.GetChild(0).GetComponent<TextMeshProUGUI>();
            _textRect2 = _goList[NickDefine.idxTitle].transform.GetChild(0).GetComponent<RectTransform>();
            _text2.text = _txt2;
            _textRect2.sizeDelta = new Vector2(_text2.preferredWidth, _text2.preferredHeight);
            _height[NickDefine.idxTitle] = _text2.preferredHeight;
            _ready[NickDefine.idxTitle] = true;

            _goList[NickDefine.idxTitleIcon] = _pad.transform.GetChild(NickDefine.idxTitleIcon).gameObject;
            _activeList[NickDefine.idxTitleIcon] = true;
            _image = _goList[NickDefine.idxTitleIcon].transform.GetChild(0).gameObject.GetComponent<Image>();
            _imageRect = _goList[NickDefine.idxTitleIcon].transform.GetChild(0).gameObject.GetComponent<RectTransform>();
            // Not ready until its sprite callback runs, so RePos skips this row in the meantime.
            _ready[NickDefine.idxTitleIcon] = false;
            _image.gameObject.SetActive(false);

            if (_atlasIndex != 0) {
                USpriteMgr.Instance.SetImageSprite(
                        _atlasIndex.GetStr(),
                        _iconIndex.GetStr(),
                        _image,
                        NickDefine.prepareAtlas,
                        NickDefine.prepareName,
                        delegate () {
                            _image.gameObject.SetActive(true);
                            _height[NickDefine.idxTitleIcon] = _image.preferredHeight * _scale;
                            _imageRect.sizeDelta = new Vector2(_image.preferredWidth * _scale, _image.preferredHeight * _scale);
                            _ready[NickDefine.idxTitleIcon] = true;
                            RePos();
                        }
                        );
                
            }
            else {
                _height[NickDefine.idxTitleIcon] = 0;
            }

            // No height is ever set for the effect row, so it stays at 0 and takes no vertical
            // space. EffectOK attaches the effect under the title icon row.
            _goList[NickDefine.idxEffect] = _pad.transform.GetChild(NickDefine.idxEffect).gameObject;
            _activeList[NickDefine.idxEffect] = true;
            _ready[NickDefine.idxEffect] = false;
            if (_effectIndex != 0) {
                if (_effectItem != null) _effectItem.Dispose();
                _effectItem = new LoadGoItem(_effectIndex.GetStr(), EffectOK);
                _effectItem.StartLoad();
            }

            _goList[NickDefine.idxTeamIcon] = _pad.transform.GetChild(NickDefine.idxTeamIcon).gameObject;
            _activeList[NickDefine.idxTeamIcon] = true;
            _image1 = _goList[NickDefine.idxTeamIcon].transform.GetChild(0).gameObject.GetComponent<Image>();
            _imageRect1 = _goList[NickDefine.idxTeamIcon].transform.GetChild(0).gameObject.GetComponent<RectTransform>();
            _ready[NickDefine.idxTeamIcon] = false;
            _image1.gameObject.SetActive(false);
            if (_atlasIndex1 != 0)
                USpriteMgr.Instance.SetImageSprite(
                        _atlasIndex1.GetStr(),
                        _iconIndex1.GetStr(),
                        _image1,
                        NickDefine.prepareAtlas,
                        NickDefine.prepareName,
                        delegate () {
                            _image1.gameObject.SetActive(true);
                            _height[NickDefine.idxTeamIcon] = _image1.preferredHeight * _scale1;
                            _imageRect1.sizeDelta = new Vector2(_image1.preferredWidth * _scale1, _image1.preferredHeight * _scale1);
                            _ready[NickDefine.idxTeamIcon] = true;
                            RePos();
                        }
                        );

            _goList[NickDefine.idxCloud] = _pad.transform.GetChild(NickDefine.idxCloud).gameObject;
            // The bubble row is always ready; whether it shows depends on _cloudShow and the
            // caller's _show[NickDefine.idxCloud].
            _ready[NickDefine.idxCloud] = true;
            _cloudBg = _goList[NickDefine.idxCloud].transform.GetChild(0).gameObject;
            _cloudText = _goList[NickDefine.idxCloud].transform.GetChild(0).GetChild(0).gameObject.GetComponent<TextMeshProUGUI>();
            _cloudRect = _goList[NickDefine.idxCloud].transform.GetChild(0).gameObject.GetComponent<RectTransform>();
            _cloudBg.SetActive(_cloudShow);
            _cloudText.text = _cloudTxt;
            // The bubble pads the text by 55 in height and by 30 in width, with a 115 width floor:
            // text 60 wide gives 115, and text 200 wide gives 230.
            _height[NickDefine.idxCloud] = _cloudText.preferredHeight + 55;
            _cloudRect.sizeDelta = new Vector2(Mathf.Max(115, _cloudText.preferredWidth + 30),
                _height[NickDefine.idxCloud]);

            RePos(true);
        }

        /// <summary>
        /// Destroys any effect instance and drops the row references, for Destroy.
        /// </summary>
        void PadDel() {
            _bloodSlider = null;
            _text = null;

            if (_effect != null) {
                UnityEngine.Object.DestroyImmediate(_effect);
                _effect = null;
            }
            if (_effectItem != null) {
                _effectItem.Dispose();
                _effectItem = null;
            }
            _goList = null;
            _activeList = null;
        }

        /// <summary>
        /// Keeps the caller's array itself, so later SetShow(int) calls write into that same array.
        /// </summary>
        public void SetShow(bool[] show) {
            _show = show;
            if (_done) RePos();
        }

        /// <summary>
        /// Needs _show to exist, which SetInfo guarantees. An unchanged value returns early and
        /// skips a relayout.
        /// </summary>
        public void SetShow(int index,bool show) {
            if (_show[index] == show) return;
            _show[index] = show;
            if(_done) RePos();
        }

        /// <summary>
        /// Applies the sprite at once when loaded; otherwise it stores the index for PadDone.
        /// </summary>
        public void BloodIndex(int index) {
            if (_done)
                USpriteMgr.Instance.SetImageSprite(
                        NickDefine.bloodAtlas,
                        index.GetStr(),
                        _goList[NickDefine.idxName].transform.GetChild(0).GetChild(1).GetChild(0).GetComponent<Image>(),
                        NickDefine.prepareAtlas,
                        NickDefine.prepareName
                        );
            else
                _bloodIndex = index;
        }

        /// <summary>
        /// A time of zero or less sets the value at once. A positive time starts an animation from
        /// the current _rate, run in BloodUpdate. Before loading, the time is ignored and the value
        /// is just stored.
        /// </summary>
        public void SetBlood(float rate,float time) {
            if (_done) {
                if (time <= 0) {
                    _rate = rate;
                    _bloodTimer = 0;
                    _bloodSlider.value = _rate;
                } else {
                    _targetRate = rate;
                    _bloodTimer = time;
                }
            } else {
                _rate = rate;
                _bloodTimer = 0;
            }
        }

        /// <summary>
        /// A new text width moves the realm icon, so ReRealm re-centers the pair. RePos needs force
        /// because a size change alone toggles no row.
        /// </summary>
        public void SetText(string text) {
            if (_done) {
                _text.text = text;
                _textRect.sizeDelta = new Vector2(_text.preferredWidth, _text.preferredHeight);
                ReRealm();
                RePos(true);
            } else
                _txt = text;
        }

        /// <summary>
        /// The title row's height follows the text. The relayout is forced because no row may
        /// toggle.
        /// </summary>
        public void SetText2(string text) {
            if (_done) {
                _text2.text = text;
                _textRect2.sizeDelta = new Vector2(_text2.preferredWidth, _text2.preferredHeight);
                _height[NickDefine.idxTitle] = _text2.preferredHeight;
                RePos(true);
            } else
                _txt2 = text;
        }

        /// <summary>
        /// The old realm image is hidden first. An icon of 0 collapses the rect at once; otherwise
        /// the sprite callback sizes it by scale and lays the rows out again.
        /// </summary>
        public void SetRealm(int realmAtlas,int realmIcon,float scale) {
            if (_done) {
                _realm.gameObject.SetActive(false);
                if (realmIcon != 0) {
                    USpriteMgr.Instance.SetImageSprite(
                        realmAtlas.GetStr(),
                        realmIcon.GetStr(),
                        _realm,
                        NickDefine.prepareAtlas,
                        NickDefine.prepareName,
                        delegate () {
                            _realm.gameObject.SetActive(true);
                            _realmRect.sizeDelta = new Vector2(_realm.preferredWidth * scale, _realm.preferredHeight * scale);
                            ReRealm();
                            RePos(true);
                        }
                        );
                } else {
                    _realmRect.sizeDelta = Vector2.zero;
                    ReRealm();
                    RePos(true);
                }
            } else {
                _realmAtlas = realmAtlas;
                _realmIcon = realmIcon;
                _realmScale = scale;
            }
        }

        /// <summary>
        /// An atlas of 0 removes the icon: the row becomes not ready, and RePos hides it if it was
        /// shown. Otherwise the row comes back when the sprite callback sets its height and ready
        /// flag.
        /// </summary>
        public void SetIcon(int atlasIndex,int iconIndex,float scale) {
            if (_done) {
                _ready[NickDefine.idxTitleIcon] = false;
                _image.gameObject.SetActive(false);
                if (atlasIndex != 0)
                    USpriteMgr.Instance.SetImageSprite(
                            atlasIndex.GetStr(),
                            iconIndex.GetStr(),
                            _image,
                            NickDefine.prepareAtlas,
                            NickDefine.prepareName,
                            delegate () {
                                _image.gameObject.SetActive(true);
                                _height[NickDefine.idxTitleIcon] = _image.preferredHeight * scale;
                                _imageRect.sizeDelta = new Vector2(_image.preferredWidth * scale, _image.preferredHeight * scale);
                                _ready[NickDefine.idxTitleIcon] = true;
                                RePos(true);
                            }
                            );
                else RePos();
            } else {
                _atlasIndex = atlasIndex;
                _iconIndex = iconIndex;
                _scale = scale;
            }
        }

        /// <summary>
        /// Same flow as SetIcon, applied to the team icon row.
        /// </summary>
        public void SetIcon1(int atlasIndex, int iconIndex, float scale) {
            if (_done) {
                _ready[NickDefine.idxTeamIcon] = false;
                _image1.gameObject.SetActive(false);
                if (atlasIndex != 0)
                    USpriteMgr.Instance.SetImageSprite(
                            atlasIndex.GetStr(),
                            iconIndex.GetStr(),
                            _image1,
                            NickDefine.prepareAtlas,
                            NickDefine.prepareName,
                            delegate () {
                                _image1.gameObject.SetActive(true);
                                _height[NickDefine.idxTeamIcon] = _image1.preferredHeight * scale;
                                _imageRect1.sizeDelta = new Vector2(_image1.preferredWidth * scale, _image1.preferredHeight * scale);
                                _ready[NickDefine.idxTeamIcon] = true;
                                RePos(true);
                            }
                            );
                else RePos();
            } else {
                _atlasIndex1 = atlasIndex;
                _iconIndex1 = iconIndex;
                _scale1 = scale;
            }
        }

        /// <summary>
        /// Any earlier loader is disposed before the new one starts. The row stays not ready until
        /// EffectOK receives a GameObject.
        /// </summary>
        public void SetEffect(int effectIndex) {
            if (_done) {
                _ready[NickDefine.idxEffect] = false;
                if (_effectItem != null) _effectItem.Dispose();
                _effectItem = new LoadGoItem(
                    effectIndex.GetStr(),
                    EffectOK
                    );
                _effectItem.StartLoad();
            }
            else
                _effectIndex = effectIndex;
        }

        /// <summary>
        /// Replaces any existing effect instance. A result that isn't a GameObject leaves no effect
        /// and the row not ready. The effect is put under the title icon row and given the pad's
        /// layer.
        /// </summary>
        void EffectOK(UnityEngine.Object go) {
            if (_effect != null) UnityEngine.Object.DestroyImmediate(_effect);
            _effect = go as GameObject;
            if (_effect != null) {
                _ready[NickDefine.idxEffect] = true;
                _effect.transform.SetParent(_pad.transform.GetChild(NickDefine.idxTitleIcon));
                _effect.transform.localScale = Vector3.one;
                _effect.transform.localPosition = Vector3.zero;
                DuckUtils.ApplyLayer(_effect.transform, _pad.layer);
                RePos();
            }
        }

        /// <summary>
        /// Shows the bubble for time seconds. Before loading, _cloudShow and the cached text make
        /// PadDone show it, but the countdown only starts after loading because CloudUpdate runs
        /// only when _done.
        /// </summary>
        public void SetCloud(string txt,float time) {
            _cloudShow = true;
            _cloudTime = time;
            if (_done) {
                _cloudText.text = txt;
                _height[NickDefine.idxCloud] = _cloudText.preferredHeight + 55;
                _cloudRect.sizeDelta = new Vector2(Mathf.Max(115, _cloudText.preferredWidth + 30),
                    _height[NickDefine.idxCloud]);
                _cloudBg.SetActive(_cloudShow);
                RePos(true);
            } else {
                _cloudTxt = txt;
            }
        }

        /// <summary>
        /// Follows the head every call, even before loading; the timers run only once the pad has
        /// loaded.
        /// </summary>
        public void Update(float deltaTime,Camera main,Camera ui) {
            pos = NickDefine.ScreenToCanvas(
                NickDefine.WorldToScreen(_scv.headGo.transform.position, main)
                , ui);
            if (_done) {
                BloodUpdate(deltaTime);
                CloudUpdate(deltaTime);
            }
        }

        /// <summary>
        /// Moves _rate in equal steps so it lands on _targetRate as the timer runs out. For rate 1,
        /// target 0.4, timer 0.5 and step 0.1, the first step gives 0.88 and the next, with timer
        /// 0.4, gives 0.76: 0.12 each time. The final step, when the timer is not above deltaTime,
        /// snaps to the target.
        /// </summary>
        void BloodUpdate(float deltaTime) {
            if (_bloodTimer > 0) {
                if (_bloodTimer > deltaTime) {
                    _rate = (_targetRate - _rate) * deltaTime / _bloodTimer + _rate;
                    _bloodTimer -= deltaTime;
                } else {
                    _rate = _targetRate;
                    _bloodTimer = 0;
                }
                _bloodSlider.value = _rate;
            }
        }

        /// <summary>
        /// Once the time drops below zero, the bubble background and the text under it are hidden.
        /// The row itself stays active and keeps its height.
        /// </summary>
        void CloudUpdate(float deltaTime) {
            if (_cloudShow) {
                _cloudTime -= deltaTime;
                if (_cloudTime < 0) {
                    _cloudShow = false;
                    _cloudBg.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Shifts each element by half of the other's width. With centered pivots, an icon 20 wide
        /// and text 100 wide land at -50 and +10, spanning -60 to 60 together. The row's height is
        /// the taller of the two.
        /// </summary>
        void ReRealm() {
            _textRect.anchoredPosition3D = new Vector3(_realmRect.sizeDelta.x / 2, 0, 0);
            _realmRect.anchoredPosition3D = new Vector3(-_text.preferredWidth / 2, 0, 0);
            _height[NickDefine.idxRealm] = Mathf.Max(_text.preferredHeight,_realmRect.sizeDelta.y);
        }

        /// <summary>
        /// Stacks the active rows upward in index order, each centered in its own band: heights 15
        /// and 20 place row 0 at 7.5 and the next active row at 25. Without force, rows keep their
        /// positions until one toggles; from then on, every later active row is moved. Height
        /// changes without a toggle need force.
        /// </summary>
        void RePos(bool force = false) {
            float curHeight = 0;
            bool change = force;
            for (int i = 0; i < _num; ++i) {
                GameObject go = _goList[i];
                // A row shows only when the caller wants it and its content has loaded.
                bool active = _show[i] && _ready[i];
                if (_activeList[i] != active) {
                    go.SetActive(active);
                    _activeList[i] = active;
                    change = true;
                }
                if (active) {
                    if (change) 
                        go.gameObject.transform.localPosition = new Vector3(0, curHeight + _height[i] / 2, 0);
                    // Hidden rows take no space.
                    curHeight += _height[i];
                }
            }
        }
    }
}
