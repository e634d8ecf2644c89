// The maker's logger: level flags choose what is written to the engine's log.
using System;
using UnityEngine;

namespace Zero.Plugins.Base
{
    [Flags]
    public enum LogLevel
    {
        DEBUG = 1,
        INFO = 2,
        WARNING = 4,
        ERROR = 8,
        EXCEPT = 16,
        CRITICAL = 32,
    }

    public static class BaseLogger
    {
        public static LogLevel currentLogLevels = LogLevel.DEBUG | LogLevel.INFO | LogLevel.WARNING | LogLevel.ERROR | LogLevel.EXCEPT | LogLevel.CRITICAL;

        public static void Info(string format, params object[] args)
        {
            if ((currentLogLevels & LogLevel.INFO) != 0)
                Debug.Log(LoggerStringFormat(format, args));
        }

        public static void Warning(string format, params object[] args)
        {
            if ((currentLogLevels & LogLevel.WARNING) != 0)
                Debug.LogWarning(LoggerStringFormat(format, args));
        }

        public static void Error(string format, params object[] args)
        {
            if ((currentLogLevels & LogLevel.ERROR) != 0)
                Debug.LogError(LoggerStringFormat(format, args));
        }

        /// <summary>
        /// string.Format, but a text without arguments is taken as it is and a bad format keeps the raw text;
        /// safe on any thread.
        /// </summary>
        public static string LoggerStringFormat(string format, params object[] args)
        {
            if (args == null || args.Length == 0)
                return format;
            try
            {
                return string.Format(format, args);
            }
            catch (FormatException)
            {
                return format + " " + string.Join(", ", args);
            }
        }
    }
}
