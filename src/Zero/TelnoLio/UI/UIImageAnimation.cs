/*
 * Plays a flip-book on a UI Image. SetSpritesInfo stores an atlas, sprite names and a frame
 * interval and starts playback, then Update advances one frame whenever real time passes lastTime
 * plus the interval. Each frame asks USpriteMgr to put the named sprite on the Image. A looping
 * animation wraps to index 0; otherwise playback stops and stays on the last name.
 */
using UnityEngine;
using UnityEngine.UI;
using Zero.TelnoLio.Base;

namespace Zero.TelnoLio.UI
{
    public class UIImageAnimation : MonoBehaviour
    {
        private float _intervalTime = 0.25f;
        public bool loop = true;
        private int curIndex = 0;

        private float lastTime = 0;
        private bool bPlay = false;
        private Image curImg;
        string _atlasName = "Global_Common";
        string[] _nameArr = null;

        void Awake()
        {
            curImg = gameObject.GetComponent<Image>();
            if (null == curImg)
                curImg = gameObject.AddComponent<Image>();
            // The Image stays hidden until Update assigns a sprite.
            curImg.enabled = false;
        }

        public void SetSpritesInfo(string atlasName, string[] nameList, float intervalTime, bool isLoop)
        {
            _atlasName = atlasName;
            _nameArr = nameList;
            _intervalTime = intervalTime;
            loop = isLoop;
            curIndex = 0;

            Play();
        }

        public void Play()
        {
            // This needs SetSpritesInfo first, because _nameArr starts null; an empty name list
            // leaves playback off.
            if (_nameArr.Length > 0)
                bPlay = true;
        }

        public void Pause()
        {
            bPlay = false;
        }

        void Update()
        {
            if (bPlay)
            {

                float cur = TimeHelper.curRealtime;

                // lastTime starts at 0, so the first Update after Play advances immediately.
                if (cur > lastTime + _intervalTime)
                {
                    lastTime = cur;
                    ++curIndex;
                    if (curIndex >= _nameArr.Length)
                    {
                        bPlay = loop;
                        if (bPlay)
                            curIndex = 0;
                        else
                            curIndex = _nameArr.Length - 1;
                    }

                    USpriteMgr.Instance.SetImageSprite(_atlasName, _nameArr[curIndex], curImg, "Icon_PreSprite", "PreSprite_default",null);
                    // Unity's bool conversion of the sprite keeps the Image hidden while no sprite
                    // is assigned.
                    curImg.enabled = curImg.sprite;


                }

            }
        }



    }
}
