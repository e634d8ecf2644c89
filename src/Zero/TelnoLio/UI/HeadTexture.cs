/*
 * Picks between an atlas sprite in an Image and a downloaded texture in a RawImage based on the
 * head name, and shows only one of the two objects. Init must supply both components. Prepare then
 * attaches a CustomHeadTexture to the RawImage's object. SetAtlas can change the atlas and
 * fallback sprite used for names that start with "Head_". Any other name is loaded as a custom
 * texture.
 */
using UnityEngine;
using UnityEngine.UI;
using Zero.TelnoLio.Base;

namespace Zero.TelnoLio.UI
{
    /// <summary>
    /// 头像类,
    /// 不同玩家设置头像的时候，会默认按照系统头像名字规则获取，但是，发现系统头像的名字规则仍然是在变；
    /// 于是，将默认头像和自定义头像从程序上合为一个对象管理，然后对外开方法，供各玩家上下文设置头像,
    /// 
    /// </summary>
    public class HeadTexture : MonoBehaviour
    {
        private string headAtlas = "Icon_Head";
        private string defaultAtlas = "Icon_PreSprite";
        private string defaultSprite = "PreSprite_default";
        public Image icon;
        public RawImage customHead;

        private bool _isPrepare = false;
        private GameObject _iconGo = null;
        private GameObject _imageGo = null;
        private CustomHeadTexture customImg = null;

        private void Prepare()
        {
            if (!_isPrepare)
            {
                ZLogger.Assert(icon != null, "icon Image is null!");
                ZLogger.Assert(customHead != null, "customHead Image is null!");
                // Prepare reads _imageGo, which only Init sets, so Init must run before the first
                // SetHead.
                customImg = _imageGo.GetComponent<CustomHeadTexture>();
                if (customImg == null)
                    customImg = _imageGo.AddComponent<CustomHeadTexture>();

                _isPrepare = true;
            }
        }

        public void Init(Image img, RawImage ctmHead)
        {
            icon = img;
            customHead = ctmHead;
            _iconGo = icon.gameObject;
            _imageGo = customHead.gameObject;
        }

        /// <summary>
        /// 允许在运行时设置头像图集以及设置不同运营商的默认图
        /// </summary>
        /// <param name="atlas"></param>
        /// <param name="defaultAtlas"></param>
        /// <param name="defaultSprite"></param>
        public void SetAtlas(string atlas,string defaultAtlas = null, string defaultSprite = null)
        {

            ZLogger.Assert(atlas != null, "atlas is null!");
            headAtlas = atlas;
            if (defaultAtlas != null)
                this.defaultAtlas = defaultAtlas;
            if (defaultSprite != null)
                this.defaultSprite = defaultSprite;
        }

        public void SetHead(string name)
        {
            Prepare();

            if (string.IsNullOrEmpty(name))
            {
                // A missing name falls back to this atlas sprite name, so the atlas branch below
                // is taken.
                name = "Head_m_1";
            }

            if (name.StartsWith("Head_"))
            {
                // Releasing the custom texture reference lets LoadHeadMgr evict it while the atlas
                // sprite is shown.
                customImg.Dispose();
                _iconGo.SetActive(true);
                _imageGo.SetActive(false);
                // The default atlas and sprite are passed along as the fallback for a name the
                // head atlas cannot supply.
                USpriteMgr.Instance.SetImageSprite(headAtlas, name, icon, defaultAtlas, defaultSprite);
            }
            else
            {
                _iconGo.SetActive(false);
                _imageGo.SetActive(true);
                customImg.SetHead(name);
            }
        }
    }
}
