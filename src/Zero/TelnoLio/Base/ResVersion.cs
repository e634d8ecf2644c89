/*
 * Thin wrappers over GameVersionMgr that read server version entries for a file and combine them
 * with its local record. GetResVT and GetResVVT promote the type to RT_NECESSARY when the local
 * copy matches the server's version data, then reduce any other type modulo 10. SavePDRes writes
 * downloaded content only after the version computed from the bytes equals the expected one.
 */
using UnityEngine;
using Zero.Plugins.Utils;

namespace Zero.TelnoLio.Base
{
    public class ResVersion
    {
        public string GetResVersion(string filePath)
        {
            return GameVersionMgr.Instance.GetServerResVersion(filePath);
        }

        public int GetResByte(string filePath)
        {
            return GameVersionMgr.Instance.GetServerResByte(filePath);
        }

        public int GetResVer(string filePath)
        {
            return GameVersionMgr.Instance.GetServerResVer(filePath);
        }

        public int GetResType(string filePath)
        {
            return GameVersionMgr.Instance.GetServerResType(filePath);
        }

        public bool GetResVT(string filePath, out string version, out int type)
        {
            // The returned bool comes only from the server lookup; the local comparison below
            // changes type but never ret.
            bool ret = GameVersionMgr.Instance.GetServerResVT(filePath, out version, out type);
            if (type == GameResVerEntry.RT_NECESSARY) // 兼容旧客户端或旧版本测试
            {
            }
            else
            {
                string lv = "";
                if (GameVersionMgr.Instance.GetLocalResV(filePath, out lv))
                {
                    // 有本地资源, 判断本地资源与服务器资源版本号
                    if (lv == version) // 本地资源和服务器资源均比对
                    {
                        type = GameResVerEntry.RT_NECESSARY;
                    }
                }
                // Reached also after the promotion above, so a promoted type is reduced too; an
                // unpromoted server type such as 23 becomes 3.
                type = type % 10;
            }

            return ret;
        }

        public bool GetResVVT(string filePath, out string version, out int ver, out int type)
        {
            bool ret = GameVersionMgr.Instance.GetServerResVVT(filePath, out version, out ver, out type);
            if (type == GameResVerEntry.RT_NECESSARY) // 兼容旧客户端或旧版本测试
            {
            }
            else
            {
                string lv = "";
                int lver = -1;
                if (GameVersionMgr.Instance.GetLocalResVV(filePath, out lv, out lver))
                {
                    // 有本地资源, 判断本地资源与服务器资源版本号
                    if (ver == lver && lv == version) // 本地资源和服务器资源均比对
                    {
                        type = GameResVerEntry.RT_NECESSARY;
                    }
                }
                type = type % 10;
            }
            return ret;
        }


        /// <summary>
        /// 保存下载资源至PD目录
        /// </summary>
        /// <param name="version"></param>
        /// <param name="content"></param>
        public bool SavePDRes(string filePath, string version, byte[] content)
        {
            var calcVer = GameVersionEntryUtils.GenVersion(content);
            // Content whose computed version differs from the expected string is never written to
            // disk.
            if (calcVer.ToString() == version)
            {
                if (FileUtils.CreateBinFile(PathHelper.GetPDResPath(filePath), content))
                {
                    // The file is marked updated only after the write succeeds.
                    GameVersionMgr.Instance.MarkUpdated(filePath);
                    return true;
                }
                else
                {
                    ZLogger.Error("SavePDRes Failed {0}", filePath);
                    return false;
                }
            }
            else
            {
                ZLogger.Error("Download Res not correct {0}", filePath);
                return false;
            }
        }

        public string GetMainAssetName(string resPath)
        {
            // Returns the text after the last ResManagerConfig.pathSlash, or the whole path if
            // there is none; a path that ends in the separator yields an empty string.
            int slashIndex = resPath.LastIndexOf(ResManagerConfig.pathSlash);
            if (slashIndex != -1)
            {
                ZLogger.Assert(slashIndex < resPath.Length, resPath);
                return resPath.Substring(slashIndex + 1);
            }
            return resPath;
        }
    }
}
