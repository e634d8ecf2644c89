/*
 * Singleton that drives a loading screen: it caches progress, notice and version text, and pushes
 * them to a slider and text components once SetViewGO binds a view object. Overall progress is a
 * weighted sum. SetTaskProgresses gives each task type a weight, and per-task progress from the
 * TaskProgUpdated event (after Init), SetTaskProg or the _SmoothLoad coroutine is multiplied by
 * its weight and summed into SetProgress. Coroutines run on CoroutineHelper.Instance for delayed
 * hiding, rotating notices and timed progress; each is kept in a field and stopped before a
 * replacement starts. With isAutoShowHide on, numeric progress updates show the view until
 * progress reaches 1, then stop everything, run the auto-hide callback and hide.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Zero.TelnoLio.Utils;
using Zero.TelnoLio.Base;

namespace Zero.TelnoLio.UI
{
    public class GameLoadingView
    {
        #region 静态变量和函数

        /// <summary>
        /// Created eagerly; the constructor is private, so this is the only instance.
        /// </summary>
        static private readonly GameLoadingView _instance = new GameLoadingView();
        
        static public GameLoadingView Instance { get { return _instance; } }

        // =====================================Data（Private）===========================================
        static private GLTTEqualityComparer keyComparer = new GLTTEqualityComparer();
        /// <summary>
        /// Compares task types by value and hashes them by their integer value; both progress
        /// dictionaries use it.
        /// </summary>
        private class GLTTEqualityComparer : IEqualityComparer<GameLoadingTaskType>
        {
            public bool Equals(GameLoadingTaskType x, GameLoadingTaskType y) { return x == y; }
            public int GetHashCode(GameLoadingTaskType obj) { return (int)obj; }
        }
        #endregion


        public float progress { get { return _progress; } }
        public GameObject gameObject
        {
            get
            {
                if (null != _viewGO)
                    return _viewGO;
                return null;
            }
        }
        private Action _autoHideCallback = null;

        private float _progress = 0.0f;
        private string _progressContent = "";
        private string _noticeContent = "";
        private string _versionContent = "";
        /// <summary>
        /// The requested visibility, kept even while no view is bound so UpdateViewGO can apply it
        /// when one is.
        /// </summary>
        private bool _isActive = true;

        private double ____showSortIndex = 0;
        public double __showSortIndex
        {
            get { return ____showSortIndex; }
            set { ____showSortIndex = value; }
        }

        bool _isAutoShowHide = false;
        /// <summary> 是否是自动隐藏显示
        /// 当Hide时，自动停止一切
        /// </summary>
        public bool isAutoShowHide
        {
            get { return _isAutoShowHide; }
            // Only a real change runs _CheckAuto, so turning it on applies show or hide from the
            // current progress at once.
            set
            {
                if (_isAutoShowHide == value)
                    return;
                _isAutoShowHide = value;
                _CheckAuto();
            }
        }

        GameLoadingView()
        {
        }

        public void Init()
        {
            // Without this subscription, task progress changes only through SetTaskProg and
            // SmoothLoading.
            EventDispatcher.AddEventListener<GameLoadingTaskType, float>(GameLoadingEvent.TaskProgUpdated, OnTaskProgUpdated);
        }

        /// <summary>
        /// Weight of each task's share of the total; the key set of _curSubProgDict (current 0..1
        /// progress per task) defines which tasks are tracked. Weights 0.3 and 0.7 with progress 1
        /// and 0.5 give a total of 0.3 + 0.35 = 0.65.
        /// </summary>
        private Dictionary<GameLoadingTaskType, float> _subProgDict = new Dictionary<GameLoadingTaskType, float>(keyComparer);
        private Dictionary<GameLoadingTaskType, float> _curSubProgDict = new Dictionary<GameLoadingTaskType, float>(keyComparer);

        private GameObject _viewGO = null;
        private GameObject _viewBGGO = null;
        private Slider _progSlider = null;
        private Text _progInfoText = null;
        private Text _noticeText = null;
        private Text _versionText = null;
        #region 设置界面元素
        public Transform viewTransform { get { return (null != _viewGO) ? _viewGO.transform : null; } }
        /// <summary>
        /// A non-null view is searched for its slider and texts by child path, then given the
        /// cached state. A null view unbinds every reference but keeps the cached values for the
        /// next bind.
        /// </summary>
        public void SetViewGO(GameObject viewGO, GameObject viewBGGO)
        {
            if (null != viewGO)
            {
                _viewGO = viewGO;
                _viewBGGO = viewBGGO;
                _progSlider = UGUITools.GetChildComponent<Slider>(viewGO, "SldLoading");
                _progInfoText = UGUITools.GetChildComponent<Text>(viewGO, "SldLoading/Text");
                _noticeText = UGUITools.GetChildComponent<Text>(viewGO, "NoticePanel/Text");
                _versionText = UGUITools.GetChildComponent<Text>(viewGO, "TextVersion");

                // Applies values set while no view was bound, including visibility through
                // SetActive, so a cached hide may use the delay.
                UpdateViewGO();

                // The view gets sort order 0 and the slider order 1 on the layer named TopLayer.
                AddCanvas(_viewGO, 0);
                AddCanvas(_progSlider.gameObject, 1);
            }
            else
            {
                _viewGO = null;
                _viewBGGO = null;
                _progSlider = null;
                _progInfoText = null;
                _noticeText = null;
                _versionText = null;
            }
        }
        void AddCanvas(GameObject go, int order)
        {
            CanvasDepth cd = go.AddComponent<CanvasDepth>();
            cd.SetLayerAndOrder("TopLayer", order, true);
        }


        /// <summary>
        /// Null, mismatched or empty arrays leave the previous task set untouched. A duplicated
        /// type keeps its last weight. All tasks restart at 0, but the displayed progress is not
        /// recomputed until the next task update.
        /// </summary>
        public void SetTaskProgresses(GameLoadingTaskType[] subTaskTypeList, float[] subProgList)
        {
            if (null == subTaskTypeList || null == subProgList || subTaskTypeList.Length != subProgList.Length || subTaskTypeList.Length <= 0)
                return;

            _subProgDict.Clear();
            _curSubProgDict.Clear();
            for(int i = 0; i < subTaskTypeList.Length; ++i)
            {
                _subProgDict[subTaskTypeList[i]] = subProgList[i];
                _curSubProgDict[subTaskTypeList[i]] = 0.0f;
            }
        }
        /// <summary>
        /// The first half of the array holds task types and the second half their weights, e.g.
        /// {GameInit, Login, 0.4, 0.6}; with an odd length the last element is ignored.
        /// </summary>
        public void SetTaskProgresses(object[] l)
        {
            int halfIdx = l.Length / 2;
            GameLoadingTaskType[] keys = new GameLoadingTaskType[halfIdx];
            float[] values = new float[halfIdx];
            for (int i = 0; i < halfIdx; ++i)
                keys[i] = (GameLoadingTaskType)l[i];
            for (int i = 0; i < halfIdx; ++i)
                values[i] = Convert.ToSingle(l[i + halfIdx]);

            SetTaskProgresses(keys, values);
        }
        
        /// <summary>
        /// A matching current state returns early, so a pending delayed hide keeps running when
        /// hide is requested again, while a show cancels it. Any change of state clears the
        /// auto-hide callback.
        /// </summary>
        public void SetActive(bool isActive, bool at_once = false)
        {
            _isActive = isActive;

            if (null != _viewGO)
            {
                if (isActive == _viewGO.activeSelf)
                {
                    // A show still cancels a hide that waits on its delay.
                    if (isActive) EndDisappear();
                    return;
                }

                _autoHideCallback = null;
                if (isActive)
                {
                    EndDisappear();
                    _viewGO.SetActive(isActive);
                }
                else
                {
                    // With a positive delay and no at_once, hiding is deferred; a delayed hide
                    // already running is not restarted, so its original deadline stands.
                    if (_delayDisapperTime > 0.0f && !at_once)
                    {
                        if (null == _delayDisapper)
                            DelayDisappear(_delayDisapperTime);
                    }
                    else
                    {
                        EndDisappear();
                        _viewGO.SetActive(isActive);
                    }
                }
            }
        }
        public bool IsShowNotice()
        {
            // Reads the text component's enabled flag, not the GameObject's state; the
            // rotating-notice loop stops when it turns false.
            return null != _noticeText && _noticeText.enabled;
        }
        public void SetShowBG(bool isShow)
        {
            if (null != _viewBGGO)
            {
                _viewBGGO.SetActive(isShow);
            }
        }

        public void SetBGImgAlpha(float a)
        {
            if (null != _viewBGGO)
            {
                var img = _viewBGGO.GetComponent<Image>();
                
                if(null != img)
                {
                    var c = img.color;
                    c.a = a;
                    img.color = c;
                }
            }
        }

        /// <summary>
        /// Notice and version text are shown or hidden together; hiding them also ends notice
        /// rotation at its next tick.
        /// </summary>
        public void SetShowNoticeState(bool isShow)
        {
            if (null != _noticeText)
            {
                _noticeText.enabled = isShow;
            }
            
            if(null != _versionText)
            {
                _versionText.enabled = isShow;
            }
        }
        private void SetSliderValue(float value)
        {
            if (null != _progSlider) _progSlider.value = value;
        }
        public void SetProgress(float p, GameLoadingTaskType t = GameLoadingTaskType.None)
        {
            _progress = p;
            SetSliderValue(_progress);
            // For p = 0.456 and Login this gives the localized Login text followed by " 46%"; with
            // None the description is empty, so the text starts with a space.
            _progressContent = string.Format("{0} {1:F0}%", ToTaskProgDesc(t), Mathf.RoundToInt(_progress * 100.0f));
            
            if (null != _progInfoText) _progInfoText.text = _progressContent;

            _CheckAuto();
        }
        /// <summary>
        /// Changes only the text; the slider and the auto show/hide check are left alone.
        /// </summary>
        public void SetProgress(string value)
        {
            _progressContent = value;
            if (null != _progInfoText) _progInfoText.text = _progressContent;
        }
        public void SetProgress(float p, string value)
        {
            _progress = p;
            SetSliderValue(_progress);
            _progressContent = value;
            if (null != _progInfoText) _progInfoText.text = _progressContent;

            _CheckAuto();
        }
        public void SetNotice(string content)
        {
            // Stops notice rotation first so the fixed text is not overwritten on the next tick.
            EndDelayTimeChange();
            _noticeContent = content;
            if (null != _noticeText) _noticeText.text = _noticeContent;
        }
        public void SetVersion(string content)
        {
            _versionContent = content;
            if (null != _versionText) _versionText.text = _versionContent;
        }
        #endregion
        /// <summary>
        /// Task types not registered by SetTaskProgresses are ignored; the value is stored as
        /// given, without clamping.
        /// </summary>
        public void SetTaskProg(GameLoadingTaskType taskType, float progress)
        {
            if (_curSubProgDict.ContainsKey(taskType))
            {
                _curSubProgDict[taskType] = progress;
                UpdateTotalProgress(taskType, progress);
            }
        }
        /// <summary>
        /// Several task types share a label; any type not listed maps to an empty string.
        /// </summary>
        static private string ToTaskProgDesc(GameLoadingTaskType taskType)
        {
            switch (taskType)
            {
                case GameLoadingTaskType.GameUpdate: // 游戏更新
                    return GameTPHelper.I18NGetContent("UpdateGame");

                case GameLoadingTaskType.ResDepFile:
                case GameLoadingTaskType.ShaderList:
                case GameLoadingTaskType.GameCritRes:
                case GameLoadingTaskType.GameInit: // 游戏初始化
                    return GameTPHelper.I18NGetContent("InitGame");
                    
                case GameLoadingTaskType.Login: // 登陆
                    return GameTPHelper.I18NGetContent("Login");

                case GameLoadingTaskType.ConnectToServer: // 连接到游戏服
                    return GameTPHelper.I18NGetContent("Connecting");

                case GameLoadingTaskType.ResPreloadForCreateRole:
                case GameLoadingTaskType.GameScenePreload: // 预加载资源
                    return GameTPHelper.I18NGetContent("PrepareRes");

                case GameLoadingTaskType.GameScene: // 进入场景
                    return GameTPHelper.I18NGetContent("EnterScene");

                case GameLoadingTaskType.ChangeRoles: // 切换角色
                    return GameTPHelper.I18NGetContent("ChangeRole");

                case GameLoadingTaskType.DLCUpdate: // 游戏资源更新
                    return GameTPHelper.I18NGetContent("UpdateExtraRes");
            }

            return "";
        }

        #region 协助类
        /// <summary>
        /// After the delay, SetActive with at_once hides the view directly and clears
        /// _delayDisapper through EndDisappear. WaitForSeconds runs on scaled time, unlike
        /// _SmoothLoad's unscaled clock.
        /// </summary>
        IEnumerator _DelayDisappear(float time)
        {
            yield return new WaitForSeconds(time);
            SetActive(false, true);
        }
        /// <summary>
        /// Shows a random notice every delayTime seconds until the notice text is disabled or the
        /// view is requested hidden; the same notice may repeat.
        /// </summary>
        IEnumerator _DelayTimeChange(string[] noticeList, float delayTime)
        {
            while (IsShowNotice() && _isActive)
            {
                // Not through SetNotice, which would stop this coroutine.
                _noticeContent = noticeList[UnityEngine.Random.Range(0, noticeList.Length)];
                if (null != _noticeText) _noticeText.text = _noticeContent;
                yield return new WaitForSeconds(delayTime);
            }
            yield return true;
        }
        /// <summary>
        /// Adds speed to the task once per elapsed waitTime interval of unscaled time until time
        /// runs out or the task reaches 1. With time 2, speed 0.1 and waitTime 0.5, the loop adds
        /// 0.1 at 0.5, 1.0 and 1.5 seconds, and the catch-up after the loop adds the fourth, +0.4
        /// in all.
        /// </summary>
        IEnumerator _SmoothLoad(GameLoadingTaskType taskType, float time, float speed, float waitTime)
        {
            var startTime = UnityEngine.Time.unscaledTime;
            var newClockTime = startTime;

            int clockClickedCount = 0;
            // An untracked task ends the coroutine at once without touching progress.
            if (false == _curSubProgDict.ContainsKey(taskType))
            {
                yield return false;
                yield break;
            }

            int tarClockClickedCount = 0;
            while (newClockTime - startTime < time)
            {
                newClockTime = UnityEngine.Time.unscaledTime;
                // Once time has passed, the loop stops here, and the remaining intervals are added
                // by the catch-up below.
                if (newClockTime - startTime >= time) break;

                // Counting whole intervals from the start time lets one slow frame add several
                // steps at once instead of losing them.
                tarClockClickedCount = Mathf.FloorToInt((newClockTime - startTime) / waitTime);
                if(clockClickedCount < tarClockClickedCount)
                {
                    _curSubProgDict[taskType] = _curSubProgDict[taskType] + speed * (tarClockClickedCount - clockClickedCount);
                    clockClickedCount = tarClockClickedCount;
                    // Progress is clamped to 1 and the loop ends; the catch-up below may still add
                    // steps, but it clamps back to 1.
                    if(_curSubProgDict[taskType] > 1.0f)
                    {
                        _curSubProgDict[taskType] = 1.0f;
                        UpdateTotalProgress(taskType, 1.0f);
                        break;
                    }
                    UpdateTotalProgress(taskType, _curSubProgDict[taskType]);
                }
                yield return new WaitForSeconds(waitTime);
            }

            // Makes the total number of steps floor(time / waitTime), whatever the frame timing.
            tarClockClickedCount = Mathf.FloorToInt(time / waitTime);
            if(clockClickedCount < tarClockClickedCount)
            {
                _curSubProgDict[taskType] = _curSubProgDict[taskType] + speed * (tarClockClickedCount - clockClickedCount);
                clockClickedCount = tarClockClickedCount;
                if (_curSubProgDict[taskType] > 1.0f)
                {
                    _curSubProgDict[taskType] = 1.0f;
                    UpdateTotalProgress(taskType, 1.0f);
                }
                else
                    UpdateTotalProgress(taskType, _curSubProgDict[taskType]);
            }

            yield return true;
        }
        #endregion

        #region 倒计时消失

        /// <summary>
        /// Zero or less makes every hide immediate.
        /// </summary>
        float _delayDisapperTime = 0.0f;
        public float delayDisapperTime { get { return _delayDisapperTime; } set { _delayDisapperTime = value; } }
        
        void UpdateViewGO()
        {
            SetSliderValue(_progress);
            if (null != _progInfoText) _progInfoText.text = _progressContent;
            if (null != _noticeText) _noticeText.text = _noticeContent;
            if (null != _versionText) _versionText.text = _versionContent;
            SetActive(_isActive, false);
        }
        private void OnTaskProgUpdated(GameLoadingTaskType taskType, float progress)
        {
            if(_curSubProgDict.ContainsKey(taskType))
            {
                _curSubProgDict[taskType] = progress;
                UpdateTotalProgress(taskType, progress);
            }
        }
        /// <summary>
        /// Recomputes the total from every tracked task, not just the one that changed; curTaskType
        /// only selects the label shown.
        /// </summary>
        private void UpdateTotalProgress(GameLoadingTaskType curTaskType, float curTaskProg)
        {
            float totalProg = 0.0f;
            foreach (var e in _curSubProgDict)
            {
                float percent = _subProgDict[e.Key];
                totalProg += percent * e.Value;
            }
            SetProgress(totalProg, curTaskType);
        }
        #endregion

        #region 动画
        Coroutine _loadingCor = null;
        Coroutine _changeNotice = null;
        Coroutine _delayDisapper = null;
        /// <summary>
        /// Any earlier delayed hide is stopped, so at most one runs.
        /// </summary>
        void DelayDisappear(float time)
        {
            EndDisappear();
            _delayDisapper = CoroutineHelper.Instance.StartCoroutine(_DelayDisappear(time));
        }
        void EndDisappear()
        {
            if (null != _delayDisapper)
            {
                CoroutineHelper.Instance.StopCoroutine(_delayDisapper);
                _delayDisapper = null;
            }
        }
        /// <summary>
        /// Restarting replaces any running smooth load, even for another task.
        /// </summary>
        public void SmoothLoading(GameLoadingTaskType taskType, float time, float speed, float waitTime)
        {
            EndSmoothLoading();
            _loadingCor = CoroutineHelper.Instance.StartCoroutine(_SmoothLoad(taskType, time, speed, waitTime));
        }
        public void EndSmoothLoading()
        {
            if (null != _loadingCor)
            {
                CoroutineHelper.Instance.StopCoroutine(_loadingCor);
                _loadingCor = null;
            }
        }
        /// <summary>
        /// Replaces any running rotation.
        /// </summary>
        public void DelayTimeChangeNotice(string[] noticeList, float delayTime)
        {
            EndDelayTimeChange();
            _changeNotice = CoroutineHelper.Instance.StartCoroutine(_DelayTimeChange(noticeList, delayTime));
        }
        public void EndDelayTimeChange()
        {
            if (null != _changeNotice)
            {
                CoroutineHelper.Instance.StopCoroutine(_changeNotice);
                _changeNotice = null;
            }
        }
        #endregion

        public void SetAutoHideCallback(Action autoHideCallback)
        {
            _autoHideCallback = autoHideCallback;
        }

        /// <summary>
        /// A pending delayed hide is completed immediately rather than dropped, so the view ends
        /// hidden; then every coroutine is stopped and the callback cleared.
        /// </summary>
        public void StopAll()
        {
            EndDelayTimeChange();
            if (null != _delayDisapper) SetActive(false, true);
            EndDisappear();
            EndSmoothLoading();
            _autoHideCallback = null;
        }
        /// <summary>
        /// Progress within 0.001 of 1 counts as finished, so 0.9995 ends loading. The callback is
        /// copied before StopAll clears it, then runs before the final SetActive, which may hide
        /// with the delay.
        /// </summary>
        void _CheckAuto()
        {
            if (_isAutoShowHide)
            {
                var isLoading = Mathf.Abs(1.0f - progress) >= 0.001f;
                if(false == isLoading)
                {
                    var backCall = _autoHideCallback;
                    StopAll();
                    if (null != backCall)
                    {
                        backCall();
                    }
                }
                SetActive(isLoading);
            }
        }
    }
}
