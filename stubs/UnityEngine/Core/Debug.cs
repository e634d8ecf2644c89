// Stand-in for Unity's UnityEngine.Debug and LogType: writes to the console and raises Application.logMessageReceived.
using System;
using System.Diagnostics;

namespace UnityEngine
{
    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    public static partial class Debug
    {
        [ThreadStatic] static bool s_InCallback;

        public static void Log(object message) { Write(LogType.Log, message); }
        public static void LogWarning(object message) { Write(LogType.Warning, message); }
        public static void LogError(object message) { Write(LogType.Error, message); }
        public static void LogFormat(string format, params object[] args) { Write(LogType.Log, string.Format(format, args)); }
        public static void LogWarningFormat(string format, params object[] args) { Write(LogType.Warning, string.Format(format, args)); }
        public static void LogErrorFormat(string format, params object[] args) { Write(LogType.Error, string.Format(format, args)); }

        public static void LogException(Exception exception)
        {
            Emit(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "");
        }

        public static void Assert(bool condition) { Assert(condition, "Assertion failed"); }

        public static void Assert(bool condition, object message)
        {
            if (!condition)
                Write(LogType.Assert, message);
        }

        static void Write(LogType type, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            // Plain Log messages get an empty stack trace here, whereas Unity's default settings
            // also attach a script stack trace to Debug.Log.
            Emit(type, text, type == LogType.Log ? "" : new StackTrace(2, false).ToString());
        }

        static void Emit(LogType type, string condition, string stackTrace)
        {
            if (type == LogType.Log)
                Console.Out.WriteLine(condition);
            else
                Console.Error.WriteLine(type + ": " + condition + (type == LogType.Exception ? "\n" + stackTrace : ""));
            if (s_InCallback)
                return;
            s_InCallback = true;
            try
            {
                Application.RaiseLog(condition, stackTrace, type);
            }
            finally
            {
                s_InCallback = false;
            }
        }
    }
}
