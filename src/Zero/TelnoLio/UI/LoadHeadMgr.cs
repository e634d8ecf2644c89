/*
 * Keeps a singleton cache of LoadHeadTextureItem entries keyed by head file name, counting
 * references. It also owns the shared static file and network helpers and the mask material used
 * by the head images. InitResFile must run before any item is created, because items read
 * fileHelper and netHelper in their constructor. Update must be ticked so both helpers advance.
 * Callers pair each GetHeadTexture with one ReleaseHeadTexture that uses the same callback. Each
 * release may evict one unreferenced entry once the cache grows past 15.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using SysObject = System.Object;
using System.Linq;
using Zero.TelnoLio.Base;
using Zero.TelnoLio.Game;
using Zero.TelnoLio.Utils;

namespace Zero.TelnoLio.UI
{
    #region LoadHeadMgr

    public class LoadHeadMgr
    {
        public static readonly string UPLOAD_IMAGE_URL_HEAD = "http://img.example/avatar~";
        public static readonly string UPLOAD_IMAGE_EXFILENAME_PNG = ".png";
        public static readonly string UPLOAD_IMAGE_EXFILENAME_JPG = ".jpg";
        public static readonly string UPLOAD_IMAGE_SMALL_TAG = "~118x118";
        public static readonly string IMAGE_ORIGIN_END = "_origin";
        public static int UPLOAD_IMAGE_URL_UNI_LEN = 24;

        private static string LOCAL_IMAGE_DIR = null;
        private static int MAX_SAVE_FILE_COUNT = 128;
        public static ResFileHelper fileHelper = null;
        public static ResNetFileHelper netHelper = null;

        private Dictionary<string, LoadHeadTextureItem> _cache = null;
        private const int MAX_CACHE_TEXTURE_NUM = 15;
        private LoadHeadMgr()
        {
            _cache = new Dictionary<string, LoadHeadTextureItem>();
        }

        private static LoadHeadMgr _instance = null;

        public static LoadHeadMgr Instance
        {
            get
            {
                if (null == _instance)
                {
                    _instance = new LoadHeadMgr();
                }
                return _instance;
            }
        }

        /// <summary>
        /// This resolves LOCAL_IMAGE_DIR first, because the file helper is built from it.
        /// </summary>
        public static void InitResFile()
        {
            GetHeadCacheDir();
            fileHelper = new ResFileHelper(LOCAL_IMAGE_DIR, MAX_SAVE_FILE_COUNT);
            netHelper = new ResNetFileHelper(UPLOAD_IMAGE_URL_HEAD);
        }

        public static string GetHeadCacheDir()
        {
            // The native side may supply a directory; an empty answer falls back to the temporary
            // cache path.
            LOCAL_IMAGE_DIR = NativeProxy.Instance.CommonCallNative("touxiangManager.GetSaveImgDir", "");
            if (string.IsNullOrEmpty(LOCAL_IMAGE_DIR))
            {
                LOCAL_IMAGE_DIR = Application.temporaryCachePath + "/UnityImage/";
            }
            return LOCAL_IMAGE_DIR;
        }

        public static string GetLocalPath(string fileName)
        {
            string localFileName = "";
            // A name that contains the upload prefix and is long enough gives the 24 characters
            // that follow the prefix length, with '/' removed. "_origin" is added unless the
            // small-size tag is present. The extension is .jpg if the name contains ".jpg" and
            // .png otherwise. Any other name gives an empty string.
            if (fileName.Contains(UPLOAD_IMAGE_URL_HEAD) && fileName.Length >= UPLOAD_IMAGE_URL_HEAD.Length + UPLOAD_IMAGE_URL_UNI_LEN)
            {
                string headName = fileName.Substring(UPLOAD_IMAGE_URL_HEAD.Length, UPLOAD_IMAGE_URL_UNI_LEN);
                headName = headName.Replace("/", "");
                var endStr = fileName.Contains(UPLOAD_IMAGE_SMALL_TAG) ? "" : IMAGE_ORIGIN_END;
                var exFilename = fileName.Contains(UPLOAD_IMAGE_EXFILENAME_JPG)  ? UPLOAD_IMAGE_EXFILENAME_JPG:UPLOAD_IMAGE_EXFILENAME_PNG;
                localFileName = string.Format("{0}{1}{2}", headName, endStr, exFilename);
            }
            return localFileName;
        }

        public static void InitMaskMat()
        {
            // The material is created only once. Its mask texture loads asynchronously and is set
            // on the material later by MaskTexLoadSuccessed.
            if (_maskMat == null)
            {
                Shader shader = ShaderManager.Instance.FindShader("X7/UI/UIImageETC");
                _maskMat = new Material(shader);
                ZLogger.Assert(_texItem == null);
                _texItem = new LoadTextureItem("Zero/UI/Texture/mask01", MaskTexLoadSuccessed);
                _texItem.StartLoad();
            }
        }

        private static void MaskTexLoadSuccessed(UnityEngine.Object tex)
        {
            ZLogger.Assert(_maskMat != null);
            _maskMat.SetTexture("_ETCTex", tex as Texture);
        }

        private static Material _maskMat = null;
        private static LoadTextureItem _texItem = null;

        public static void ReleaseMaskMat()
        {
            if (_texItem != null)
            {
                _texItem.Dispose();
                _texItem = null;
            }
            if (_maskMat != null)
            {
                GameObject.DestroyImmediate(_maskMat);
                _maskMat = null;
            }
        }

        public static void SetMaskMat(RawImage rawImage)
        {
            // The material is null until InitMaskMat has run, and again after ReleaseMaskMat.
            rawImage.material = _maskMat;
        }

        public static void Update()
        {
            netHelper.Update();
            fileHelper.Update();
        }

        public LoadHeadTextureItem GetHeadTexture(string fileName, System.Action<LoadHeadTextureItem> successCallback)
        {
            LoadHeadTextureItem item = null;

            // On a hit, the disk entry is touched through UpdateFileInfo. The callback either runs
            // immediately or waits in the item's list.
            if (_cache.TryGetValue(fileName, out item))
            {
                ZLogger.Info("exist:{0} {1}", fileName, item.refCount);
                fileHelper.UpdateFileInfo(GetLocalPath(fileName));
                //把这个调用加入加载器 并且++
                item.DoListenerOrCallback(successCallback);
            }
            else
            {
                // The constructor sets refCount to 1 and may run successCallback before this
                // method returns.
                item = new LoadHeadTextureItem(fileName, successCallback);
                _cache.Add(fileName, item);
            }
            return item;
        }

        public void ReleaseHeadTexture(LoadHeadTextureItem item, System.Action<LoadHeadTextureItem> successCallback)
        {
            ZLogger.Assert(item != null);
            item.refCount--;
            ZLogger.Assert(item.refCount >= 0);
            // Removing the callback also cancels the download once no caller still waits for it.
            item.RemoveCallback(successCallback);
            ReleaseCache();
        }

        /// <summary>
        /// Removes one unreferenced entry per call, or every one when force is set.
        /// </summary>
        private void ReleaseCache(bool force = false)
        {
            // Trimming starts only at 16 or more entries. For example, with 17 entries of which 3
            // are unreferenced, one release call removes one entry. Which entry goes depends on
            // dictionary enumeration order. If every entry is referenced, nothing is removed and
            // the cache stays above 15.
            if (force||_cache.Count() > MAX_CACHE_TEXTURE_NUM)
            {
                var iter = _cache.ToList().GetEnumerator();
                while (iter.MoveNext())
                {
                    if (iter.Current.Value.refCount <= 0)
                    {
                        iter.Current.Value.Dispose();
                        // The loop runs over a copy, so removing from the dictionary is safe.
                        _cache.Remove(iter.Current.Key);
                        if (!force)
                            break;
                    }
                }

            }

        }

        public void ClearCache()
        {
            // force removes every entry with no references at any size; referenced entries stay.
            ReleaseCache(true);
        }

        public void ClearLocalCache()
        {
            // Disk files are handled separately from the in-memory texture cache.
            fileHelper.Clean();
        }
    }

    #endregion
}
