/*
 * Loads a numbered run of face sprites from one atlas and steps an Image through them every
 * quarter second of real time. The constructor fetches frames until the sprite lookup returns
 * null. It then shows the first frame, applies the atlas material and starts playback if at least
 * one frame was found. The owner must call Update regularly, and each call advances at most one
 * frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Zero.TelnoLio.Base;
using Zero.TelnoLio.UI;
using UnityEngine.UI;

namespace Zero.TelnoLio.UI
{
    public class UIImageAnimationFace
    {
        //这是一个非常简易的序列图播放类

        private Image curImg;
        private Sprite curSprite;
        private static float FPS_TIME = 0.25f;
        public bool loop = true;
        public static string faceAtlasName = "Icon_FaceIcon";
        private int curIndex = 0;
        private float lastTime = 0;
        private bool bPlay = false;
        private List<Sprite> spriteList = new List<Sprite>();

        public UIImageAnimationFace(Image img, string name)
        {
            curImg = img;
            int t = 1;

            while (true)
            {
                // Frames are looked up as name followed by "000" and the counter, so frame 10 of
                // "smile" is requested as "smile00010". The first null ends the run, so a gap in
                // the numbering drops every later frame.
                curSprite = USpriteMgr.Instance.GetSprite(faceAtlasName, name + "000" + t);
                if (curSprite == null)
                {
                    break;
                }
                else
                {
                    spriteList.Add(curSprite);
                    t++;
                }
            }
            if (spriteList.Count > 0)
            {
                curImg.sprite = spriteList[0];
            }
            curImg.material = USpriteMgr.Instance.GetMat(faceAtlasName);

            // t is still 1 only when no sprite was found, so playback never starts on an empty
            // list and Update never indexes it.
            if (t > 1)
            {
                Play();
            }
        }

        private void Play()
        {
            bPlay = true;
        }

        public void Update()
        {
            if (curImg != null)
            {
                if (bPlay)
                {
                    // lastTime starts at 0, so the first Update after real time passes 0.25 moves
                    // straight from frame 0 to frame 1.
                    if (TimeHelper.curRealtime > lastTime + FPS_TIME)
                    {
                        lastTime = TimeHelper.curRealtime;
                        if (++curIndex >= spriteList.Count)
                        {
                            curIndex = 0;
                            // After wrapping to frame 0, playback continues only when loop is
                            // true. Otherwise it stops showing the first frame.
                            bPlay = loop;
                        }
                        curSprite = spriteList[curIndex];
                        curImg.sprite = curSprite; //设置Image动画播放时显示的图像为动画图片集的每一帧图像
                    }
                }
            }
        }
    }
}
