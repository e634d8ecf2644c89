/*
 * Shows a downloaded or disk-cached head texture in a RawImage. It holds at most one
 * reference-counted LoadHeadTextureItem from LoadHeadMgr. SetHead asks for a texture or reuses the
 * current one. LoadCompleteTexture is the callback that assigns the texture and reveals the image.
 * Dispose, also run on destroy, gives the reference back so the manager can evict it. The RawImage
 * stays hidden until a load completes.
 */
using UnityEngine;
using UnityEngine.UI;
using Zero.TelnoLio.Base;


namespace Zero.TelnoLio.UI
{
    public class CustomHeadTexture : MonoBehaviour
    {
        private bool _isPrepare = false;
        private bool _addMask = false;
        private RawImage _iconRW = null;
        private LoadHeadTextureItem _headItem;

        private void OnDestroy()
        {
            Dispose();
        }

        private void Prepare()
        {
            if (!_isPrepare)
            {
                _iconRW = gameObject.GetComponent<RawImage>();
                if (_iconRW == null)
                    _iconRW = gameObject.AddComponent<RawImage>();
                _iconRW.enabled = false;
                _isPrepare = true;
            }

            if(_addMask)
                LoadHeadMgr.SetMaskMat(_iconRW);
        }

        public void SetHead(string name, bool addMask = true)
        {
            _addMask = addMask;
            Prepare();

            if (_headItem == null)
            {
                // GetHeadTexture may call LoadCompleteTexture before it returns, for example on a
                // cache hit that is already loaded or when the file is found on disk. For that
                // reason LoadCompleteTexture fills in _headItem when it is still null.
                _headItem = LoadHeadMgr.Instance.GetHeadTexture(name, LoadCompleteTexture);
            }
            else
            {
                //只新存储的有资源，而之前存储的没有，需要新建，而之调用GetHeadTexture 只能使refCount++，导致一直保持没有移除到资源。
                if (_headItem.key != name)
                {
                    // The old reference is released first so its count can drop to zero and the
                    // manager can evict it.
                    Dispose();
                    _headItem = LoadHeadMgr.Instance.GetHeadTexture(name, LoadCompleteTexture);
                }
                else
                {
                    //如果下载+存储文件耗时，下载后还未回调就在此Dispose() 通过LoadHeadMgr.Instance.ReleaseHeadTexture(_headItem,LoadCompleteTexture)
                    //改变_headItem.refCount值， _headItem = null在LoadCompleteTexture执行的时候就变回的。
                    if (_headItem.HasLoaded())
                        _iconRW.enabled = true;
                }
            }

        }

        private void LoadCompleteTexture(LoadHeadTextureItem item)
        {
            if (_headItem == null)
            {
                _headItem = item;
            }
            else
            {
                ZLogger.Assert(item == _headItem);
            }
            // This runs for failed loads too; in that case GetGo returns null and the image is
            // enabled with no texture.
            _iconRW.enabled = true;
            _iconRW.texture = item.GetGo() as Texture;
        }

        /// <summary>
        /// 不要保存LoadHeadTextureItem引用，可能会出现，没有Dispose干净的情况
        /// </summary>
        public void Dispose()
        {
            if (_headItem != null)
            {
                // This drops one reference and the pending callback. Setting the field to null
                // keeps a second Dispose, such as the one from OnDestroy, from releasing the item
                // twice.
                LoadHeadMgr.Instance.ReleaseHeadTexture(_headItem, LoadCompleteTexture);
                _headItem = null;
            }

        }


    }
}
