// The game's logger over BaseLogger: its levels filter what is written; writing can be paused.
using Zero.Plugins.Base;

namespace Zero.TelnoLio.Base
{
    public static class ZLogger
    {
        private static bool _writing = true;

        public static void Info(string format, params object[] args)
        {
            if (_writing)
                BaseLogger.Info(format, args);
        }

        public static void Warning(string format, params object[] args)
        {
            if (_writing)
                BaseLogger.Warning(format, args);
        }

        public static void Error(string format, params object[] args)
        {
            if (_writing)
                BaseLogger.Error(format, args);
        }

        /// <summary>
        /// Socket-layer errors (queued from the network thread, written on the main thread).
        /// </summary>
        public static void SNError(string format, params object[] args)
        {
            Error("[SN] " + BaseLogger.LoggerStringFormat(format, args));
        }

        /// <summary>
        /// Logs an error when the condition fails; never throws.
        /// </summary>
        public static void Assert(bool condition)
        {
            if (!condition)
                Error("Assert failed");
        }

        public static void Assert(bool condition, string format, params object[] args)
        {
            if (!condition)
                Error("Assert failed: " + BaseLogger.LoggerStringFormat(format, args));
        }

        /// <summary>
        /// Off while the Lua console runs code, so that only the code's own log lines are caught.
        /// </summary>
        public static void SetWriteState(bool enabled)
        {
            _writing = enabled;
        }

        /// <summary>
        /// Last step of the app's teardown: flushes what was written to the console.
        /// </summary>
        public static void Release()
        {
            System.Console.Out.Flush();
        }
    }
}
