/*
 * Turns a ScrollRect into a paged horizontal carousel that cycles any number of pages through
 * three child transforms: _page2 is in view, _page1 sits to its left and _page3 to its right. When
 * the content has moved a full cell, _checkSwipeOut moves the far page to the other end, rotates
 * the references and steps _curPage with wraparound. As a move starts, _setSwipeState picks the
 * neighbour's page number and SetNextPage fills the slot about to show. Drags, the buttons and an
 * optional auto-pager all end in an eased move in Update; InitProperties should come before
 * ResetPage, which sets the page count.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Zero.TelnoLio.UI
{
    [RequireComponent(typeof(ScrollRect))]
    public class UHorizontalPageScroll : MonoBehaviour, IEndDragHandler, IBeginDragHandler, IDragHandler// required interface when using the OnEndDrag method.
    {
        #region 参数配置
        private bool _CircleEnable = true;//是否循环

        private int _pageNum = 1;      //页数

        [Tooltip("The gameobject that contains toggles which suggest pagination. (optional)")]
        public GameObject Pagination; //分页显示.
        [Tooltip("Button to go to the next page. (optional)")]
        public GameObject NextButton; //向下翻页的按钮.
        [Tooltip("Button to go to the previous page. (optional)")]
        public GameObject PrevButton; //向上翻页的按钮.

        private bool _fastSwipe = true;         //是否快速滑动
        private bool _fastSwipeTimer = false;   //是否快速滑动计时器，计时不超过30帧算作快速
        private int _fastSwipeCounter = 0;      //快速计时器
        private int _fastSwipeTarget = 30;      // time in frames
        /// <summary>
        /// Measured in the content's local units, as the distance moved from _startPos.
        /// </summary>
        private float _fastSwipeThreshold = 100;//快速切换阀
        #endregion
        private UnityEngine.UI.ScrollRect _scrollRect;
        private Transform _screensContainer;
        private GridLayoutGroup _group;//cellsize,spacing
        /// <summary>
        /// The distance between neighbouring pages, cell width plus horizontal spacing; for example
        /// 400 + 20 = 420. Every page turn moves the content by exactly this much.
        /// </summary>
        private float _cellX = 0;//every cell width

        private Transform _page1 = null;//page 1
        private Transform _page2 = null;//page 2
        private Transform _page3 = null;//page 3

        /// <summary>
        /// True when no drag is in progress: OnDrag clears it on the first drag frame and OnEndDrag
        /// sets it again. NextScreen and PreviousScreen do nothing while it is false.
        /// </summary>
        private bool _onDrag = true;
        /// <summary>
        /// used for storing container pos on awake.
        /// </summary>
        private float _startPos = 0;
        /// <summary>
        /// The 1-based number of the page shown in _page2, kept within 1.._pageNum by _setCurPage.
        /// </summary>
        private int _curPage = 1;

        /// <summary>
        /// True while the next movement should choose the swipe direction and fill a neighbour. It
        /// is cleared once the content moves or is locked at an edge, and set again when the
        /// content settles.
        /// </summary>
        private bool _chechState = true;//反复切换第一帧发送消息

        private int _cacheNum = 2;//每次缓存页面数量

        public delegate void CurPageDelegate(int cur, int total);
        /// <summary>
        /// Called with the current page and the total every time _setCurPage runs.
        /// </summary>
        public CurPageDelegate SetCurrentPage = null;
        public delegate void NextPageDelegate(int next, Transform pageGo);
        /// <summary>
        /// Called with a page number and the slot transform that will show it, so the caller can
        /// fill that slot's content.
        /// </summary>
        public NextPageDelegate SetNextPage = null;
        /// <summary>
        /// 记录上次切页状态
        /// </summary>
        private int _swipeState = 0;

        /// <summary>
        /// 锁住切页
        /// </summary>
        private bool _isLock = false;

        /// <summary>
        /// The content x that Update eases toward while _lerp is set.
        /// </summary>
        private float _lerp_target;
        private bool _lerp;
        /// <summary>
        /// Rest positions saved in Awake: indices 0 to 2 are the three pages and 3 is the content.
        /// ResetPage restores them.
        /// </summary>
        private List<Vector3> _positions;

        private bool _IsSelfPage = false;//自动翻页
        private bool _selfPageTimer = false;
        private int _selfPageCounter = 0;
        /// <summary>
        /// Auto-paging counts frames, not seconds, so the real interval depends on the frame rate.
        /// </summary>
        private int _selfPageTime = 60;//60帧一次

        /// <summary>
        /// Only used without looping, where auto-paging bounces between the first and last page.
        /// </summary>
        private int _pageDir = 1;//翻页方向，默认向右为正

        /// <summary>
        /// Page numbers already handed to SetNextPage, normally at most _cacheNum at a time.
        /// </summary>
        private List<int> _cachePage;

        void Awake()
        {
            _cachePage = new List<int>();

            _positions = new List<Vector3>();
            _scrollRect = gameObject.GetComponent<ScrollRect>();
            // Unrestricted lets the content move past its bounds, which the endless paging needs
            // as it shifts one cell per page turn.
            _scrollRect.movementType = ScrollRect.MovementType.Unrestricted;

            _screensContainer = _scrollRect.content;
            // The content must carry a GridLayoutGroup and have at least three children; the group
            // is read here only for its cell size and spacing.
            _group = _screensContainer.GetComponent<GridLayoutGroup>();

            //必须关掉gridlayoutgroup组件
            if (_group.enabled)
            {
                // An enabled layout group would rearrange the children that _checkSwipeOut
                // repositions; this only logs the problem and carries on.
                UnityEngine.Debug.LogError("必须关掉Content挂载的GridLayoutGroup!");
            }

            _cellX = _group.cellSize.x + _group.spacing.x;

            // Shifting the content one cell left puts the second child where the first was, so the
            // second child is in view with one hidden page on each side.
            _screensContainer.transform.localPosition += new Vector3(-_cellX, 0, 0);//stop parent at left.originally at now left is next

            _page1 = _screensContainer.GetChild(0);
            _positions.Add(_page1.localPosition);

            _page2 = _screensContainer.GetChild(1);
            _positions.Add(_page2.localPosition);

            _page3 = _screensContainer.GetChild(2);
            _positions.Add(_page3.localPosition);

            _positions.Add(_screensContainer.localPosition);
            _startPos = _screensContainer.localPosition.x;

            _lerp = false;
        }

        void Start()
        {
            // The buttons go through the same guarded NextScreen and PreviousScreen that code
            // callers use.
            if (NextButton) NextButton.GetComponent<Button>().onClick.AddListener(() => {NextScreen(); });
            if (PrevButton) PrevButton.GetComponent<Button>().onClick.AddListener(() => { PreviousScreen(); });
        }

        void Update()
        {
            if (_lerp)
            {
                Vector3 look_me = new Vector3(_lerp_target, _screensContainer.localPosition.y, _screensContainer.localPosition.z);
                // Each frame this covers 10 × deltaTime of the remaining distance, about a sixth
                // at 60 fps, and it snaps once within 5 units.
                _screensContainer.localPosition = Vector3.Lerp(_screensContainer.localPosition, look_me, 10f * Time.deltaTime);
                if (Vector3.Distance(_screensContainer.localPosition, look_me) < 5f)
                {
                    _lerp = false;
                    _screensContainer.localPosition = look_me;
                    // On a page change the target is a full cell away, so this recycles the pages
                    // and updates _curPage. When the content snaps back, the offset is zero and
                    // nothing moves.
                    _checkSwipeOut();
                    _startPos = _screensContainer.localPosition.x;

                    _chechState = true;

                    if(_IsSelfPage)
                    {
                        _selfPageTimer = true;
                        _selfPageCounter = 0;
                    }
                }
            }

            // Counts frames of the current drag for the fast-swipe test in OnEndDrag.
            if (_fastSwipeTimer)
            {
                _fastSwipeCounter++;
            }

            if(_IsSelfPage && _selfPageTimer)
            {
                _selfPageCounter ++;
                // While the move it started is still running, NextScreen and PreviousScreen return
                // at once, so calling again each frame has no effect until the move ends and
                // resets the counter.
                if(_selfPageCounter >= _selfPageTime)
                {
                    _SelfPage();
                }
            }
        }

        /// <summary>
        /// Returns the carousel to its Awake layout and shows page setPage of pageNum. _pageNum is
        /// set before _setCurPage because wrapping uses it. _setCurPage runs before
        /// _setSwipeState(0) so that, with the cache just cleared, SetNextPage fills _page2 with
        /// the new current page.
        /// </summary>
        public void ResetPage(int setPage,int pageNum)
        {
            _fastSwipeTimer = false;
            _fastSwipeCounter = 0;
            _lerp = false;
            _onDrag = true;
            _chechState = true;
            _isLock = false;
            _selfPageTimer = false;
            _selfPageCounter = 0;
            _pageDir = 1;

            _cachePage.Clear();

            _screensContainer.localPosition = _positions[3];
            _page1.localPosition = _positions[0];
            _page2.localPosition = _positions[1];
            _page3.localPosition = _positions[2];
            _startPos =  _screensContainer.localPosition.x;

            _pageNum = pageNum;
            _setCurPage(setPage);
            _setSwipeState(0);
            if(Pagination)
            {
                // Bullets are shown only when there are enough toggles for every page, and extra
                // toggles are hidden.
                if(Pagination.transform.childCount >= _pageNum)
                {
                    Pagination.gameObject.SetActive(true);
                    for(int i = 0; i < Pagination.transform.childCount; i ++)
                    {
                        if (i < _pageNum)
                            Pagination.transform.GetChild(i).gameObject.SetActive(true);
                        else
                            Pagination.transform.GetChild(i).gameObject.SetActive(false);
                    }
                }
                else
                {
                    Pagination.gameObject.SetActive(false);
                }
            }

            // A single page turns off horizontal scrolling, which also keeps the auto-pager
            // stopped below and sends OnEndDrag to its snap-back branch.
            if(_pageNum == 1)
            {
                _scrollRect.horizontal = false;
            }
            else
            {
                _scrollRect.horizontal = true;
            }

            if(_IsSelfPage)
            {
                _selfPageTimer = _scrollRect.horizontal;
                _selfPageCounter = 0;
                _pageDir = 1;
            }
            ShowButtonByCurPage();
        }

        public Transform GetCurPageTrans()
        {
            return _page2;
        }

        /// <summary>
        /// Function to bind the right button to.
        /// </summary>
        public void NextScreen()
        {
            // Ignored during a move or a drag; without looping, nothing happens on the last page.
            if(_lerp || !_onDrag) return;
            if(!_CircleEnable && _curPage == _pageNum)//not roll
            {
                
            }
            else
            {
                if(_chechState)
                {
                    // -1 means the content moves left and page _curPage + 1 is filled into _page3.
                    _setSwipeState(-1);
                }
                _lerp = true;
                // Example with _cellX 420 and _startPos -420: the target is -840, and when Update
                // reaches it, _checkSwipeOut advances the page.
                _lerp_target = _startPos - _cellX;
            }
            
        }

        /// <summary>
        /// Function to bind left button to.
        /// </summary>
        public void PreviousScreen()
        {
            if (_lerp || !_onDrag) return;
            if (!_CircleEnable && _curPage == 1)//not roll
            {
                
            }
            else
            {
                if (_chechState)
                {
                    _setSwipeState(1);
                }
                _lerp = true;
                _lerp_target = _startPos + _cellX;
            }
        }

        /// <summary>
        /// 初始化页面切换选项
        /// </summary>
        /// <param name="isCircle">是否循环</param>
        /// <param name="time">帧数,0--手动，大于0自动切页间隔</param>
        public void InitProperties(bool isCircle = false, int time = 0)
        {
            // ResetPage reads both settings to set the buttons and start the auto-pager, so call
            // this first.
            _CircleEnable = isCircle;
            if(time > 0)
            {
                _IsSelfPage = true;
                _selfPageTime = time;
            }
            else
            {
                _IsSelfPage = false;
            }
        }

        private void ShowButtonByCurPage()
        {
            // Does nothing unless both buttons are assigned. Both are hidden for a single page or
            // while auto-paging; without looping, the button that would go past an end is hidden.
            if (NextButton && PrevButton)
            {
                bool showNext = false;
                bool showPrev = false;

                if(_pageNum > 1)
                {
                    if(!_IsSelfPage)
                    {
                        if (_CircleEnable)
                        {
                            showNext = true;
                            showPrev = true;
                        }
                        else
                        {
                            if (_curPage == 1)
                            {
                                showNext = true;
                                showPrev = false;
                            }
                            else if (_curPage == _pageNum)
                            {
                                showNext = false;
                                showPrev = true;
                            }
                            else
                            {
                                showNext = true;
                                showPrev = true;
                            }
                        }
                    }
                    else
                    {
                        showNext = false;
                        showPrev = false;
                    }

                }
                else
                {
                    showNext = false;
                    showPrev = false;
                }
                NextButton.gameObject.SetActive(showNext);
                PrevButton.gameObject.SetActive(showPrev);
                
            }
        }

        private void _SelfPage()
        {
            // Without looping, auto-paging runs to the last page, turns back toward the first and
            // repeats; with 3 pages that gives 1, 2, 3, 2, 1, 2. With looping it always moves
            // forward and wraps from the last page to 1.
            if(!_CircleEnable)
            {
                if (_pageDir > 0)
                {
                    if (_curPage < _pageNum)
                    {
                        NextScreen();
                    }
                    else
                    {
                        _pageDir = -1;
                        PreviousScreen();
                    }
                }
                else
                {
                    if (_curPage > 1)
                    {
                        PreviousScreen();
                    }
                    else
                    {
                        _pageDir = 1;
                        NextScreen();
                    }
                }
            }
            else
            {
                NextScreen();
            }
        }

        /// <summary>
        /// 下一个页面
        /// </summary>
        private void NextScreenCommand()
        {
            // Unlike NextScreen, this skips the move, drag and end-of-range checks and the
            // neighbour fill, which the drag has already handled.
            _lerp = true;
            _lerp_target = _startPos - _cellX;
        }

        /// <summary>
        /// 上一个页面
        /// </summary>
        private void PrevScreenCommand()
        {
            _lerp = true;
            _lerp_target = _startPos + _cellX;
        }

        /// <summary>
        /// 差值找到最近的起始位置,暂时只能处理水平的情况
        /// </summary>
        /// <param name="curPos"></param>
        /// <param name="startPos"></param>
        /// <returns></returns>
        private float FindClosestFrom(float curPos, float startPos)
        {
            // Always returns startPos, so a slow drag eases back to the current page. An offset of
            // a cell or more is only logged, because _checkSwipeOut in OnDrag recycles the pages
            // before that point.
            float interpolation = startPos;
            
            if (System.Math.Abs(curPos - startPos) < _cellX)//一帧之内不太可能区域超过一个page
            {
                interpolation = startPos;
            }
            else
            {
                UnityEngine.Debug.LogError("步伐太大，不属于插值范围");
            }

            return interpolation;
        }

        private void _invokeCurPageDelegate(int cur, int total)
        {
            if(SetCurrentPage != null)
            {
                SetCurrentPage(cur, total);
            }  
        }

        /// <summary>
        /// 调用设置下一页面数据的方法
        /// </summary>
        /// <param name="nextPage"></param>
        private void _invokeNextPageDelegate(int nextPage)
        {
            // A page already cached is not filled again, so SetNextPage runs at most once per page
            // until it is dropped from the cache. With two pages the previous and next page share a
            // number but not a slot, so the page is always filled.
            if(!_cachePage.Contains(nextPage) || _pageNum == 2)
            {
                // When the cache is full, the last entry other than the current page is dropped.
                // If every entry is the current page, removeNum stays 0, which is not a page
                // number, and nothing is removed.
                if(_cachePage.Count >= _cacheNum)//去除无效值
                {
                    int removeNum = 0;
                    for(int i = 0; i < _cachePage.Count; i ++)
                    {
                        if(_cachePage[i] != _curPage)
                        {
                            removeNum = _cachePage[i];
                        }
                    }
                    _cachePage.Remove(removeNum);
                }
                
                _cachePage.Add(nextPage);

                if (SetNextPage != null)
                {
                    Transform cur = null;

                    // A swipe to the right reveals the previous page from the left slot, a swipe
                    // to the left reveals the next page from the right slot, and state 0 refills
                    // the page in view.
                    if(_swipeState == 1)//end on page 1
                    {
                        cur = _page1;
                    }
                    else if(_swipeState == -1)//end on page 3
                    {
                        cur = _page3;
                    }
                    else
                    {
                        cur = _page2;
                    }

                    SetNextPage(nextPage, cur);
                }
            }
        }

        /// <summary>
        /// 计算下一页或者前一页
        /// </summary>
        /// <param name="state"></param>
        private void _setSwipeState(int state)
        {
            _swipeState = state;

            // state is subtracted, so -1 asks for the next page and 1 for the previous. With 5
            // pages: on page 5, state -1 gives 6, which wraps to 1; on page 1, state 1 gives 0,
            // which wraps to 5.
            int index = _curPage - state;
            if(index < 1)
            {
                index = _pageNum;
            }
            else if(index > _pageNum)
            {
                index = 1;
            }
            _invokeNextPageDelegate(index);
        }

        /// <summary>
        /// 检测是否滑动出区域,起始点很重要
        /// </summary>
        private void _checkSwipeOut()
        {
            // The 1-unit margin absorbs floating-point error after a full-cell move. The content
            // is then set to exactly one cell from _startPos, so positions do not drift over many
            // page turns.
            if (System.Math.Abs(_screensContainer.localPosition.x - _startPos) >= _cellX - 1)
            {
                //move page
                if (_screensContainer.localPosition.x > _startPos)
                {
                    _screensContainer.localPosition = new Vector3(_startPos + _cellX, _screensContainer.localPosition.y, _screensContainer.localPosition.z);
                    // Moving right: _page3 jumps three cells left to sit before _page1, and the
                    // references rotate so the old _page1 becomes _page2. With pages at 0, 420 and
                    // 840, the one at 840 moves to -420.
                    float x = _page3.localPosition.x - 3 * _cellX;
                    _page3.localPosition = new Vector3(x, _page3.localPosition.y, _page3.localPosition.z);
                    Transform temp1 = _page1;
                    Transform temp2 = _page2;
                    _page1 = _page3;
                    _page2 = temp1;
                    _page3 = temp2;

                    _setCurPage(_curPage - 1);
                }
                else if (_screensContainer.localPosition.x < _startPos)
                {
                    _screensContainer.localPosition = new Vector3(_startPos - _cellX, _screensContainer.localPosition.y, _screensContainer.localPosition.z);
                    // The mirror case for a move left: _page1 jumps three cells right past _page3
                    // and becomes the new _page3.
                    float x = _page1.localPosition.x + 3 * _cellX;
                    _page1.localPosition = new Vector3(x, _page1.localPosition.y, _page1.localPosition.z);
                    Transform temp2 = _page2;
                    Transform temp3 = _page3;
                    _page3 = _page1;
                    _page1 = temp2;
                    _page2 = temp3;

                    _setCurPage(_curPage + 1);
                }
                // The new rest position becomes the reference for the next move, and the next
                // movement chooses a direction again.
                _startPos = _screensContainer.localPosition.x;
                _chechState = true;
            }
        }

        /// <summary>
        /// 检查当前滑动页面是否确定
        /// </summary>
        /// <returns></returns>
        private int _chechSwipeState()
        {
            int curState = 0;
            float curOffset = System.Math.Abs(_screensContainer.localPosition.x - _startPos);
            // Any offset from rest fixes the direction for this move and clears _chechState, so
            // the neighbour is filled only once. With no offset it returns 0 and leaves
            // _chechState set.
            if(curOffset > 0)
            {
                if (_screensContainer.localPosition.x > _startPos)
                {
                    curState = 1;
                    _chechState = false;
                }
                else
                {
                    curState = -1;
                    _chechState = false;
                }
            }

            return curState;
        }

        /// <summary>
        /// 设置当前page
        /// </summary>
        /// <param name="cur"></param>
        private void _setCurPage(int cur)
        {
            _curPage = cur;
            // Wraps the same way as _setSwipeState: 0 becomes _pageNum and _pageNum + 1 becomes 1.
            // It then updates the bullets, the SetCurrentPage callback and the buttons.
            if (_curPage < 1)
            {
                _curPage = _pageNum;
            }
            else if (_curPage > _pageNum)
            {
                _curPage = 1;
            }
            _changeBulletsInfo(_curPage);
            _invokeCurPageDelegate(_curPage, _pageNum);
            ShowButtonByCurPage();
        }


        private void _changeBulletsInfo(int curPage)
        {
            int index = curPage - 1;
            if (Pagination)
            {
                // Only the first _pageNum toggles are touched, and each of them must carry a
                // Toggle component.
                for (int i = 0; i < _pageNum && i < Pagination.transform.childCount; i++)
                {
                    Pagination.transform.GetChild(i).GetComponent<Toggle>().isOn = index == i ? true : false;
                }
            }
        }

        /// <summary>
        /// 不循环情况下边界检查
        /// </summary>
        private void _checkCircleEnable()
        {
            //在一边是限制
            if(_curPage == 1 || _curPage == _pageNum)
            {
                // Dragging right on page 1 or left on the last page pins the content at _startPos
                // and sets _isLock, so OnEndDrag only resets instead of animating.
                float curOffset = System.Math.Abs(_screensContainer.localPosition.x - _startPos);
                if (curOffset > 0)
                {
                    if (_screensContainer.localPosition.x > _startPos)
                    {
                        if (_curPage == 1)
                        {
                            _isLock = true;
                            _chechState = false;
                            Vector3 pos = new Vector3(_startPos, _screensContainer.localPosition.y, _screensContainer.localPosition.z);
                            _screensContainer.localPosition = pos;
                        }
                    }
                    else
                    {
                        if (_curPage == _pageNum)
                        {
                            _isLock = true;
                            _chechState = false;
                            Vector3 pos = new Vector3(_startPos, _screensContainer.localPosition.y, _screensContainer.localPosition.z);
                            _screensContainer.localPosition = pos;
                        }
                    }
                }
            }
        }

        #region Interfaces

        public void OnBeginDrag(PointerEventData eventData)
        {
            // Also runs from the first OnDrag of each drag; running it again only resets the same
            // counters.
            _fastSwipeCounter = 0; // reset counter
            _fastSwipeTimer = true; // start counter

            _selfPageTimer = false;//自动滑动暂停
            _selfPageCounter = 0;
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            _onDrag = true;
            if (_scrollRect.horizontal && !_isLock)//触发图层横向滑动
            {
                _fastSwipe = false;
                _fastSwipeTimer = false;
                // A fast swipe is a drag of at most 30 frames that moved more than 100 units, and
                // it turns the page however short the movement was. Any other drag eases back to
                // _startPos.
                if (_fastSwipeCounter <= _fastSwipeTarget)
                {
                    //快速滑动
                    if (System.Math.Abs(_startPos - _screensContainer.localPosition.x) > _fastSwipeThreshold)
                    {
                        _fastSwipe = true;
                    }
                }
                if (_fastSwipe)
                {
                    // Content to the right of its rest position means the drag was toward the
                    // previous page.
                    if (_screensContainer.localPosition.x - _startPos > 0)//left
                    {
                        PrevScreenCommand();
                    }
                    else//right
                    {
                        NextScreenCommand();
                    }
                }
                else
                {
                    _lerp = true;
                    _lerp_target = FindClosestFrom(_screensContainer.localPosition.x, _startPos);
                }
            }
            else
            {
                // When locked at an end or not scrollable, the content goes straight back to rest,
                // and the lock is released so the next drag and auto-paging start fresh.
                Vector3 pos = new Vector3(_startPos, _screensContainer.localPosition.y, _screensContainer.localPosition.z);
                _screensContainer.localPosition = pos;
                if(_isLock)
                {
                    _isLock = false;

                    _chechState = true;
                    if (_IsSelfPage)
                    {
                        _selfPageTimer = true;
                        _selfPageCounter = 0;
                    }
                }
            }
        }

        public void OnDrag(PointerEventData eventData)
        {
            // Stops any running move so the drag takes over from the current position.
            _lerp = false;
            if(_onDrag)
            {
                OnBeginDrag(eventData);
                _onDrag = false;
            }
            // Without looping, the end-page clamp runs before the direction check, so a clamped
            // drag leaves _chechState cleared and fills no neighbour.
            if(!_CircleEnable && _scrollRect.horizontal) _checkCircleEnable();
            if(_chechState)
            {
                int state = _chechSwipeState();
                // While there is no offset this asks for state 0, which the cache usually skips;
                // the first frame with an offset fills the neighbour on that side.
                _setSwipeState(state);
            }
            // Recycles the pages during the drag as soon as a full cell is crossed, so one long
            // drag can pass several pages.
            _checkSwipeOut();

        }

        #endregion
    }
}
