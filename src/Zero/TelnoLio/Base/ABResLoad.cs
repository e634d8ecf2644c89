using System;
using System.Collections;
using UnityEngine;

namespace Zero.TelnoLio.Base
{
    /// <summary>
    /// AB资源请求器
    /// </summary>
    public class ABResLoad : BasicResLoad
    {
        public ABResLoad()
        {
            _curBRLType = BaseResLoadType.BRLT_ABLoad;
        }

        protected override IEnumerator DoLoadInner(string resPath, System.Delegate onLoadedDelegate)
        {
            string fp = ResManagerConfig.GetFilePath(resPath);

            // 获取资源版本
            string verType = "";
            int vcType = 0;
            // Only the version string and type are read, because no cache version number is needed
            // without LoadFromCacheOrDownload.
            ResManager.Instance.resVersion.GetResVT(fp, out verType, out vcType);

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
                // The URL is a format pattern: "res/{0}/ui.ab" with verType "7" becomes
                // "res/7/ui.ab", which is then URI-escaped.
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
                // Normalising to 1 routes unknown types to the direct single-attempt branch.
                vcType = 1;
            }
            break;
            }

            ResDownloadHelper.CreateDownloadWWWDelegate cdwwwF; // 创建SS WWW
            cdwwwF = () =>
            {
                return new WWW(reqPath);
            };

            UnityEngine.Object asset = null;

            if (vcType == 1)
            {
                WWW www = cdwwwF();
                yield return www;

                // On error the bundle stays null, but the WWW is still disposed below.
                if (www.error == null)
                {
                    asset = www.assetBundle;
                }
                else
                {
                    ZLogger.Error("www load {0} error: {1}", reqPath, www.error);
                }

                www.Dispose();
                www = null;
            }
            else
            {
                ResDownloadHelper dh = new ResDownloadHelper(cdwwwF);
                // Waits until all retries finish; ResDownloadHelper leaves www non-null only after
                // a successful attempt.
                yield return CoroutineHelper.Instance.StartCoroutine(ResManagerConfig.coroutineName, dh.StartDownload());

                if (dh.www != null)
                {
                    // Bytes are saved before assetBundle is read, so the local copy is written
                    // even if bundle creation then fails.
                    if(isNeedLink)
                    {
                        // 缓存到 PersistentPDPath 目录的文件
                        ResManager.Instance.resVersion.SavePDRes(fp, verType, dh.www.bytes);
                    }

                    asset = dh.www.assetBundle;
                    
                    dh.DisposeWWW();
                }
            }

            CallOnLoadedDelegate(asset, onLoadedDelegate);
        }
		
    }
}
