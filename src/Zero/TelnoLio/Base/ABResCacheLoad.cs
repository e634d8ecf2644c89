/*
 * Loads an AssetBundle for a resource path, choosing the source and caching scheme from the
 * version-control type that the version table reports for the file. Type 1, or any unknown type,
 * reads a direct path in a single attempt. Other types build a versioned download URL and go
 * through ResDownloadHelper with retries. Types 2 and 3 fetch with a plain WWW and then save the
 * raw bytes locally, while 4 and 5 use the WWW cache keyed by version number. The bundle, or null
 * on failure, goes to the caller through CallOnLoadedDelegate.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Zero.TelnoLio.Base
{
    /// <summary>
    /// AB资源请求器，使用WWW的Cache方式载入
    /// </summary>
    public class ABResCacheLoad : BasicResLoad
    {
        public ABResCacheLoad()
        {
            _curBRLType = BaseResLoadType.BRLT_ABCacheLoad;
        }

        protected override IEnumerator DoLoadInner(string resPath, System.Delegate onLoadedDelegate)
        {
            string fp = ResManagerConfig.GetFilePath(resPath);

            // 获取资源版本
            string verType = "";
            int ver = -1;
            int vcType = 0;
            ResManager.Instance.resVersion.GetResVVT(fp, out verType, out ver, out vcType);

            string reqPath = "";
            bool isNeedLink = false;

            switch(vcType)
            {
            case 1:
            {
                // ServerCopy
                reqPath = ResManagerConfig.GetRealPath(resPath);
            }
            break;
            case 2:
            {
                // 站点下载
                reqPath = ResManagerConfig.GetRealUrlPath(resPath);
                reqPath = ResDownloadHelper.CreateURDownloadUrl(reqPath, verType);
                isNeedLink = true;
            }
            break;
            case 3:
            {
                // 优先外部，没有下载
                reqPath = ResManagerConfig.GetRealUrlPath(resPath);
                reqPath = ResDownloadHelper.CreateURDownloadUrl(reqPath, verType);
                isNeedLink = true;
            }
            break;
            case 4:
            {
                // 优先DP，没有下载
                reqPath = ResManagerConfig.GetRealUrlPath(resPath);
                reqPath = ResDownloadHelper.CreateURDownloadUrl(reqPath, verType);
            }
            break;
            case 5:
            {
                // 站点下载，仅缓存，不获取最初的ResPack资源
                reqPath = ResManagerConfig.GetRealUrlPath(resPath);
                reqPath = ResDownloadHelper.CreateURDownloadUrl(reqPath, verType);
            }
            break;
            default:
            {
                // else ServerCopy
                reqPath = ResManagerConfig.GetRealPath(resPath);
                // Normalising to 1 routes unknown types to the single-attempt direct-path branch
                // below.
                vcType = 1;
            }
            break;
            }

            ResDownloadHelper.CreateDownloadWWWDelegate cdwwwF; // 创建SS WWW处理
            ResDownloadHelper.CreateDownloadWWWDelegate cdwwwLF;    // 创建SS WWW处理 未压缩
            cdwwwF = () =>
            {
                WWW www = null;

                // LoadFromCacheOrDownload reuses a cached bundle only when its stored version
                // matches ver, so raising the version forces a fresh download.
                if (ver == -1)
                {
                    ZLogger.Warning("{0} not in ver info(GameVersion), use www direct load", resPath);

                    www = new WWW(reqPath);
                }
                else
                {
                    www = WWW.LoadFromCacheOrDownload(reqPath, ver);
                }
                return www;
            };

            // Plain request used only for types 2 and 3, whose downloaded bytes are then written
            // out through SavePDRes.
            cdwwwLF = () =>
            {
                return new WWW(reqPath);
            };

            UnityEngine.Object asset = null;

            if (vcType == 1)
            {
                WWW www = cdwwwF();
                yield return www;

                if (www.error == null)
                {
                    asset = www.assetBundle;
                }
                else
                {
                    ZLogger.Error("www load {0} error: {1}", reqPath, www.error);
                }

                // The bundle read above stays in asset after the WWW is disposed; asset is still
                // null if the request reported an error.
                www.Dispose();
                www = null;
            }
            else
            {
                ResDownloadHelper dh = null;

                if(isNeedLink)
                {
                    dh = new ResDownloadHelper(cdwwwLF);
                }
                else
                {
                    dh = new ResDownloadHelper(cdwwwF);
                }

                yield return CoroutineHelper.Instance.StartCoroutine(ResManagerConfig.coroutineName, dh.StartDownload());
                // dh.www is null only when every attempt failed, in which case asset stays null.
                if (dh.www != null)
                {
                    if(isNeedLink)
                    {
                        // 缓存到 PersistentPDPath 目录的文件
                        ResManager.Instance.resVersion.SavePDRes(fp, verType, dh.www.bytes);
                    }

                    asset = dh.www.assetBundle;
                    
                    dh.DisposeWWW();
                }
            }

            // Reached on every path, so the delegate is always invoked, receiving null on failure.
            CallOnLoadedDelegate(asset, onLoadedDelegate);
        }
		
    }
}
