/********************************************************************
	purpose:	支持图文混排动态增加内容
*********************************************************************/

using UnityEngine;
using UnityEngine.UI;

namespace Zero.TelnoLio.UI
{
    /// <summary>
    /// 电子阅读功能脚本（支持文字和图片混合输入）
    /// </summary>
    public class UMultiImageBehavior : MonoBehaviour
    {
        //控件LayoutElement
        private LayoutElement layoutElement;

        /// <summary>
        /// 电子阅读功能控件
        /// </summary>
        private UMultiImageText imageText;

        /// <summary>
        /// Filled by Init.
        /// </summary>
        public RectTransform rectTrans;


        /// <summary>
        /// 控件首选高度
        /// </summary>
        public float preferredHeight
        {
            get
            {
                // This returns 0 before Init, because imageText is still null.
                float height = 0;
                if (imageText != null)
                    height = imageText.preferredHeight;
                return height;
            }
        }

        /// <summary>
        /// 控件首选宽度
        /// </summary>
        public float preferredWidth
        {
            get
            {
                float width = 0;
                if (imageText != null)
                    width = imageText.preferredWidth;
                return width;
            }
        }


        /// <summary>
        /// 初始化赋值
        /// </summary>
        public void Init()
        {

            // Init must run before the alignment, alpha, colour, font, setMsg, calcSize and
            // link-callback members, which use imageText without a null check. The size,
            // line-count, Update and OnDestroy members check for null instead.
            rectTrans = gameObject.GetComponent<RectTransform>();

            // This may be null; setLayoutElement then does nothing.
            layoutElement = gameObject.GetComponent<LayoutElement>();

            // The text handler is created with new, not as a component, so it gets Update and
            // OnDestroy only through the forwarding below.
            imageText = new UMultiImageText(gameObject);

        }

        /// <summary>
        /// 设置字体位置
        /// </summary>
        /// <param name="alignment"></param>
        public void setAlignment(TextAnchor alignment)
        {
            // All setters below write through to imageText and throw if Init has not run.
            imageText.setAlignment(alignment);
        }

        /// <summary>
        /// 设置字体颜色透明度
        /// </summary>
        /// <param name="alpha"></param>
        public void setAlpha(float alpha)
        {
            imageText.setAlpha(alpha);
        }
        /// <summary>
        /// 设置字体颜色
        /// </summary>
        public void Color(UnityEngine.Color color)
        {
            imageText.Color = color;
        }

        /// <summary>
        /// 行数
        /// </summary>
        public int lineCount
        {
            get
            {
                int count = 0;
                if (imageText != null)
                    count = imageText.lineCount;
                return count;
            }
        }

        /// <summary>
        /// 设置自定义行数，用于最后删除掉多余末尾文字
        /// </summary>
        public void setDefindLineCount(int count)
        {
            if (imageText != null)
                imageText.setDefindLineCount(count);
        }

        /// <summary>
        /// 重置自定义行数
        /// </summary>
        public void resetDefindLineCount()
        {
            if (imageText != null)
                imageText.resetDefindLineCount();
        }


        /// <summary>
        /// 字体大小
        /// </summary>
        public int fontSize
        {
            get
            {
                // Unlike the size getters, this has no null guard and throws before Init.
                return this.imageText.fontSize;
            }
            set
            {
                this.imageText.fontSize = value;
            }
        }

        /// <summary>
        /// 字体格式
        /// </summary>
        public FontStyle fontStyle
        {
            get
            {
                return this.imageText.fontStyle;
            }
            set
            {
                this.imageText.fontStyle = value;
            }
        }

        /// <summary>
        /// 设置文本
        /// </summary>
        /// <param name="msg"></param>
        public void setMsg(string msg)
        {
            imageText.setMsg(msg);
        }

        public Vector2 calcSize (string msg )
        {
           // The measurement is delegated to imageText for the given string.
           return imageText.calcSize(msg);
       }


        /// <summary>
        /// 设置UI大小
        /// </summary>
        void setWidthHight()
        {
            // Only the height follows the content; the width keeps what the anchors give it.
            rectTrans.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, preferredHeight);


        }

        /// <summary>
        /// 设置LayoutElement
        /// </summary>
        public void setLayoutElement()
        {
            if (layoutElement != null)
            {
                // Both preferred sizes are copied so a parent layout group sizes this control to
                // its text.
                layoutElement.preferredWidth = preferredWidth;
                layoutElement.preferredHeight = preferredHeight;
            }
        }


        /// <summary>
        /// 添加link回调
        /// </summary>
        /// <param name="cb">方法体，该方法体包含两个参数分别是链接内容参数和光标位置参数，光标位置六种类型见OnClickLink()方法注释</param>
        public void AddLinkCallback(UMultiImageText.VoidStringDelegate cb)
        {
            // The callback is added to the delegate field on imageText; adding the same method
            // twice makes it run twice.
            imageText.onClickLink += cb;
        }

        /// <summary>
        /// 移除link回调
        /// </summary>
        /// <param name="cb">方法体，该方法体包含两个参数分别是链接内容参数和光标位置参数，光标位置六种类型见OnClickLink()方法注释</param>
        public void RemoveLinkCallback(UMultiImageText.VoidStringDelegate cb)
        {
            // The early return covers an empty delegate; removing a method that was never added
            // leaves the list unchanged.
            if (null == imageText.onClickLink) return;

            imageText.onClickLink -= cb;
        }

        /// <summary>
        /// 清除所有link回调
        /// </summary>
        public void ClearLinkCallback()
        {
            if (null == imageText.onClickLink) return;

            // This drops every subscriber, including ones added by other callers.
            imageText.onClickLink = null;
        }

        /// <summary>
        /// 刷新
        /// </summary>
        public void Update()
        {
            // This is public, so callers can drive the refresh by hand as well as through Unity's
            // per-frame call.
            if (imageText != null)
                imageText.Update();

        }

        void OnDestroy()
        {
            // The handler gets its teardown here, because it is not a component itself.
            if (imageText != null)
                imageText.OnDestroy();

        }
    }
}
