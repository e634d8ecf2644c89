// Stands in for the phone's native SDK (the Android/iOS plugin behind BaseNativeProxy): answers from this machine, sends messages back by method name.
using System;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;
using UnityEngine;

namespace NativeSdk
{
    public static class PhoneSdk
    {
        /// <summary>
        /// Button the confirm dialog answers: 0 the first (ok), 1 the second (cancel).
        /// Starts from the environment variable NATIVE_SDK_CONFIRM_BUTTON, else 0.
        /// </summary>
        public static int confirmButton = ReadConfirmButton();

        /// <summary>
        /// Device state the SDK reports: an APK download in progress, the system's auto-rotation switch.
        /// </summary>
        public static bool isDownloadingApk = false;
        public static bool autoRotate = false;

        /// <summary>
        /// Name of the GameObject that receives the messages (set by the game through setDefaultCallbackGameObj).
        /// </summary>
        public static string callbackObjectName { get; private set; }

        /// <summary>
        /// One SDK call ("Manager.method" or a plain method) with its argument text; "" when the SDK has no answer.
        /// </summary>
        public static string Call(string method, string args)
        {
            switch (method)
            {
                case "setDefaultCallbackGameObj":
                    callbackObjectName = args;
                    return "";
                case "SdkManager.getIsDowningApk":
                    return isDownloadingApk ? "1" : "0";
                case "UtilsManager.getRotationSetting":
                    return autoRotate ? "true" : "false";
                case "UtilsManager.getVersionName":
                    // The app's version name: the one the host gave the app, else the program's own.
                    if (!string.IsNullOrEmpty(Application.version))
                        return Application.version;
                    Version v = (Assembly.GetEntryAssembly() ?? typeof(PhoneSdk).Assembly).GetName().Version;
                    return string.Format("{0}.{1}.{2}", v.Major, v.Minor, Math.Max(v.Build, 0));
                case "UtilsManager.getWifiInfo":
                    return GetWifiInfo();
                case "UtilsManager.getNetworkStatus":
                    return GetNetworkStatus().ToString();
                case "UtilsManager.restartGame":
                    // A desktop app cannot relaunch itself: it quits after checking the "[delay]" argument.
                    long delay;
                    if (args == null || !long.TryParse(args.Trim('[', ']', ' '), out delay))
                        return "-1";
                    Application.Quit();
                    return "0";
                case "touxiangManager.GetSaveImgDir":
                    string dir = Application.temporaryCachePath + "/touxiang/";
                    Directory.CreateDirectory(dir);
                    return dir;
                default:
                    return "";
            }
        }

        /// <summary>
        /// The native confirm dialog: prints the message and answers with confirmButton (0 ok, 1 cancel).
        /// </summary>
        public static int ShowConfirm(string title, string content, string okText, string cancelText)
        {
            Console.WriteLine("[NativeSdk] {0}: {1} [{2}] [{3}] -> {4}", title, content, okText, cancelText,
                confirmButton == 0 ? okText : cancelText);
            return confirmButton;
        }

        /// <summary>
        /// UnitySendMessage: calls method(arg) on the components of the callback object; false when nothing received it.
        /// </summary>
        public static bool SendMessage(string method, string arg)
        {
            GameObject go = string.IsNullOrEmpty(callbackObjectName) ? null : GameObject.Find(callbackObjectName);
            return EngineLoop.SendMessage(go, method, arg) > 0;
        }

        private static int ReadConfirmButton()
        {
            int button;
            return int.TryParse(Environment.GetEnvironmentVariable("NATIVE_SDK_CONFIRM_BUTTON"), out button) ? button : 0;
        }

        private static NetworkInterface GetLink()
        {
            NetworkInterface[] up = NetworkInterface.GetAllNetworkInterfaces()
                .Where(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                .ToArray();
            return up.FirstOrDefault(n => n.NetworkInterfaceType == NetworkInterfaceType.Wireless80211) ?? up.FirstOrDefault();
        }

        // "name:speed:strength": the link's name, its speed in Mbit/s, its signal quality (Linux /proc/net/wireless, else 0).
        private static string GetWifiInfo()
        {
            NetworkInterface link = GetLink();
            if (link == null)
                return ":0:0";
            long speed = link.Speed / 1000000;
            if (speed < 0 || speed > int.MaxValue)
                speed = 0; // not reported
            int strength = 0;
            if (File.Exists("/proc/net/wireless"))
            {
                foreach (string line in File.ReadAllLines("/proc/net/wireless").Skip(2))
                {
                    string[] f = line.Split(new char[] { ' ', ':' }, StringSplitOptions.RemoveEmptyEntries);
                    if (f.Length > 2 && f[0] == link.Name)
                        int.TryParse(f[2].TrimEnd('.'), out strength);
                }
            }
            return string.Format("{0}:{1}:{2}", link.Name, speed, strength);
        }

        // 0 no network, 1 WiFi (a wired link counts as WiFi), 2 mobile data.
        private static int GetNetworkStatus()
        {
            NetworkInterface link = GetLink();
            if (link == null)
                return 0;
            return link.NetworkInterfaceType == NetworkInterfaceType.Wwanpp || link.NetworkInterfaceType == NetworkInterfaceType.Wwanpp2 ? 2 : 1;
        }
    }
}
