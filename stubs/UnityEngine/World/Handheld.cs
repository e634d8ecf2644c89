// Stand-in for Unity's Handheld (the phone's vibrator): this machine has none, so nothing happens.
namespace UnityEngine
{
    public static class Handheld
    {
        public static void Vibrate() { }
    }
}
