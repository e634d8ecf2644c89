// The maker's driver version manager: the version number of the game version file that ships with the app.
using UnityEngine;

namespace Zero.Plugins.UpdateSys
{
    public class DriverVersionMgr
    {
        private static DriverVersionMgr _instance;

        public static DriverVersionMgr Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new DriverVersionMgr();
                return _instance;
            }
        }

        public static void Release()
        {
            _instance = null;
        }

        /// <summary>
        /// Field 1 of the "#version,V,0,0" line of the version file bundle in StreamingAssets; null when absent.
        /// </summary>
        public object GetLocalSvnVersion(string versionFilePath)
        {
            AssetBundle ab = AssetBundle.LoadFromFile(Application.streamingAssetsPath + "/" + versionFilePath);
            if (ab == null)
                return null;
            Object[] assets = ab.LoadAllAssets();
            TextAsset text = assets.Length > 0 ? assets[0] as TextAsset : null;
            string content = text != null ? text.text : null;
            ab.Unload(true);
            if (content == null)
                return null;
            foreach (string line in content.Replace('\r', '\n').Split('\n'))
            {
                string[] fields = line.Split(',');
                if (fields[0] == "#version" && fields.Length == 4)
                    return fields[1];
            }
            return null;
        }
    }
}
