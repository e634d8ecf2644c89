/*
 * Fetches text, raw bytes or a Texture2D, either from a local file through WWW or online through
 * SimpleDownloader. The type code chosen at construction selects both the source and which of the
 * three results is filled in. StartLoad starts a single load on a coroutine, and the parameterless
 * finish callback fires on success and on failure alike; callers then read GetText, GetBytes or
 * GetTexture2D, which are null when the load failed. Dispose destroys any texture and drops the
 * results.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Zero.TelnoLio.Base;

namespace Zero.TelnoLio.Utils
{
    public class LoadWWWDataItem
    {
        /// <summary>
        /// Codes 1–3 read local files and codes 4–6 are their online counterparts.
        /// </summary>
        public const int LWD_TEXT = 1;
        public const int LWD_BYTES = 2;
        public const int LWD_TEXTURE = 3;
        public const int LWD_ONLINE_TEXT = 4;
        public const int LWD_ONLINE_BYTES = 5;
        public const int LWD_ONLINE_TEXTURE = 6;
        /// <summary>
        /// Threshold for online loading: any type code of at least 4 goes to SimpleDownloader, for
        /// example LWD_ONLINE_BYTES (5).
        /// </summary>
        const int LWD_IS_ONLINE = 4;
        private string _path = null;
        private int _lwdType = LWD_BYTES;
        private Action _onGetFinished = null;
        private bool _isFindInPersistentDataPath = false;
        private bool _isAppendRandomVer = false;

        private bool _loading = false;
        private bool _isDispose = false;

        public LoadWWWDataItem(string path, int lwdType, Action onGetFinished)
        {
            _path = path;
            _lwdType = lwdType;
            _onGetFinished = onGetFinished;

            _loading = false;
            _isDispose = false;
        }

        /// <summary>
        /// When set, the local path resolves through PathUtils.ToABResFilePathForWWW; otherwise the
        /// path is taken relative to the streaming assets folder.
        /// </summary>
        public void SetFindInPersistentDataPath(bool fipdp)
        {
            _isFindInPersistentDataPath = fipdp;
        }

        /// <summary>
        /// Passed through to SimpleDownloader; it only affects online loads.
        /// </summary>
        public void SetAppendRandomVer(bool arv)
        {
            _isAppendRandomVer = arv;
        }

        public void StartLoad()
        {
            // An item loads at most once and never after Dispose.
            if (_isDispose) return;

            if (_loading)
                return;
            _loading = true;
            if (_lwdType >= LWD_IS_ONLINE)
            {
                CoroutineHelper.Instance.StartCoroutine(Plugins.Utils.SimpleDownloader.DownloadFile(_path, _isAppendRandomVer, onDownloadFinished));
            }
            else
            {
                CoroutineHelper.Instance.StartCoroutine(LoadWWWDataInner());
            }
        }

        /// <summary>
        /// Filled by whichever load branch matches the type code; the other two stay null.
        /// </summary>
        string _text = null;
        byte[] _bytes = null;
        Texture2D _tex2d = null;
        public string GetText()
        {
            return _text;
        }
        public byte[] GetBytes()
        {
            return _bytes;
        }
        public Texture2D GetTexture2D()
        {
            return _tex2d;
        }

        public virtual void Dispose()
        {
            // Textures are destroyed with allowDestroyingAssets set to true, so after Dispose any
            // texture previously returned by GetTexture2D is no longer usable.
            if (_isDispose) return;

            // Textures, local or downloaded, are destroyed; text and bytes are only dereferenced.
            switch (_lwdType)
            {
                case LWD_TEXT:
                    break;
                case LWD_BYTES:
                    break;
                case LWD_TEXTURE:
                case LWD_ONLINE_TEXTURE:
                    if (_tex2d != null)
                    {
                        GameObject.DestroyImmediate(_tex2d, true);
                    }
                    break;
                default:
                    break;
            }

            _text = null;
            _bytes = null;
            _tex2d = null;
            _isDispose = true;
        }

        /// <summary>
        /// Receives the download result. On failure, or for an unknown type, only the finish
        /// callback runs, so every result getter still returns null.
        /// </summary>
        private void onDownloadFinished(bool downOK, WWW www)
        {
            if (downOK)
            {
                switch (_lwdType)
                {
                    case LWD_ONLINE_TEXT:
                        _text = www.text;
                        _onGetFinished();
                        break;
                    case LWD_ONLINE_BYTES:
                        _bytes = www.bytes;
                        _onGetFinished();
                        break;
                    case LWD_ONLINE_TEXTURE:
                        _tex2d = www.texture;
                        _onGetFinished();
                        break;
                    default:
                        _onGetFinished();
                        break;
                }
            }
            else
            {
                _onGetFinished();
            }
        }

        /// <summary>
        /// Resolves the WWW path, waits for the request and stores the result matching the type
        /// code. The using block disposes the WWW after the callback has run, so the stored string,
        /// bytes and texture are what remain afterwards.
        /// </summary>
        private IEnumerator LoadWWWDataInner()
        {
            string path = null;
            if (_isFindInPersistentDataPath)
            {
                path = Plugins.Utils.PathUtils.ToABResFilePathForWWW(_path);
            }
            else
            {
                string fileName = Application.streamingAssetsPath + "/" + _path;
                path = Plugins.Utils.PathUtils.TranFilePathForWWW_AtStreamingAssetsPath(fileName);
            }
            using (WWW www = new WWW(path))
            {
                yield return www;

                if (www.error == null)
                {
                    ZLogger.Info("LoadWWWData load successful ({0})", path);
                    if (_onGetFinished != null)
                    {
                        // An exception thrown by the callback is logged rather than propagated, so
                        // the coroutine still finishes and the WWW is disposed.
                        try
                        {
                            switch (_lwdType)
                            {
                                case LWD_TEXT:
                                    _text = www.text;
                                    _onGetFinished();
                                    break;
                                case LWD_BYTES:
                                    _bytes = www.bytes;
                                    _onGetFinished();
                                    break;
                                case LWD_TEXTURE:
                                    _tex2d = www.texture;
                                    _onGetFinished();
                                    break;
                                default:
                                    _onGetFinished();
                                    break;
                            }
                        }
                        catch (Exception ex)
                        {
                            ZLogger.Error("LoadWWWData onLoadFinished call error ({0})({1})", path, ex.Message);
                        }
                    }
                }
                else
                {
                    // Load errors are logged and still reported through the same callback; callers
                    // detect failure by finding the result getters null.
                    ZLogger.Error("LoadWWWData load failed ({0})-({1})", path, www.error);
                    if (_onGetFinished != null)
                    {
                        try
                        {
                            _onGetFinished();
                        }
                        catch (Exception ex)
                        {
                            ZLogger.Error("LoadWWWData onLoadFinished call error ({0})({1})", path, ex.Message);
                        }
                    }
                }
            }
            yield return true;
        }
    }
}
