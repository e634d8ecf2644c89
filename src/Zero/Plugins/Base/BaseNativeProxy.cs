// The maker's bridge to the phone's native SDK: each call goes to the SDK; the SDK answers by message to this object.
using UnityEngine;
using NativeSdk;

namespace Zero.Plugins.Base
{
    public class BaseNativeProxy : MonoBehaviour
    {
        public delegate void showConfirmCallback();

        /// <summary>
        /// Calls an SDK method ("Manager.method") with its JSON argument text; "" when the SDK has no answer.
        /// </summary>
        public string CommonCallNative(string method, string jsonArgs)
        {
            return PhoneSdk.Call(method, jsonArgs);
        }

        public void CsCallNative(string method, string arg)
        {
            PhoneSdk.Call(method, arg);
        }

        /// <summary>
        /// The SDK's confirm dialog; the button chosen runs its callback (the first button onOk).
        /// </summary>
        public void showConfirm(string title, string content, string okText, string cancelText, showConfirmCallback onOk, showConfirmCallback onCancel)
        {
            showConfirmCallback cb = PhoneSdk.ShowConfirm(title, content, okText, cancelText) == 0 ? onOk : onCancel;
            if (cb != null)
                cb();
        }

        public void exit()
        {
            Application.Quit();
        }
    }
}
