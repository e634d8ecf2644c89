// The maker's launcher settings, read once from StreamingAssets/DriverConfig.json (or the file named by ZERO_DRIVER_CONFIG).
using System;
using System.IO;
using UnityEngine;
using Zero.Plugins.Base;

namespace Zero.Plugins.Common
{
    [Serializable]
    public class DriverUrlList
    {
        public string gameReleaseVersion = "";
        public string updateUrl = "";
        public string updatePacakgeUrl = "";
        public string versionCustomContent = "";
    }

    [Serializable]
    public class DriverConfigData
    {
        public bool isCheckUpdate = false;
        public DriverUrlList urlList = new DriverUrlList();
    }

    /// <summary>
    /// The file is plain JSON: {"isCheckUpdate": false, "urlList": {"gameReleaseVersion": "...", "updateUrl": "...",
    /// "updatePacakgeUrl": "...", "versionCustomContent": "..."}}. A missing file leaves the defaults (no update check).
    /// </summary>
    public static class DriverConfig
    {
        public const string FILE_NAME = "DriverConfig.json";
        public const string PATH_VARIABLE = "ZERO_DRIVER_CONFIG";

        public static bool isCheckUpdate;
        public static DriverUrlList urlList;

        static DriverConfig()
        {
            string path = Environment.GetEnvironmentVariable(PATH_VARIABLE);
            if (string.IsNullOrEmpty(path))
                path = Application.streamingAssetsPath + "/" + FILE_NAME;
            DriverConfigData data = null;
            try
            {
                data = JsonUtility.FromJson<DriverConfigData>(File.ReadAllText(path));
            }
            catch (Exception e)
            {
                BaseLogger.Error("DriverConfig: cannot read {0} ({1})", path, e.Message);
            }
            if (data == null)
                data = new DriverConfigData();
            isCheckUpdate = data.isCheckUpdate;
            urlList = data.urlList ?? new DriverUrlList();
        }
    }
}
