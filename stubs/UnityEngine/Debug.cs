// Stand-in for the Unity engine: Debug, writing log lines to the console.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static bool isDebugBuild
        {
            get { return true; }
        }

        static void Write(string level, object message)
        {
            Console.WriteLine(level == null ? message?.ToString() ?? "Null" : level + ": " + (message?.ToString() ?? "Null"));
        }

        public static void Log(object message)
        {
            Write(null, message);
        }

        public static void Log(object message, Object context)
        {
            Write(null, message);
        }

        public static void LogFormat(string format, params object[] args)
        {
            Write(null, string.Format(format, args));
        }

        public static void LogWarning(object message)
        {
            Write("Warning", message);
        }

        public static void LogWarning(object message, Object context)
        {
            Write("Warning", message);
        }

        public static void LogWarningFormat(string format, params object[] args)
        {
            Write("Warning", string.Format(format, args));
        }

        public static void LogError(object message)
        {
            Write("Error", message);
        }

        public static void LogError(object message, Object context)
        {
            Write("Error", message);
        }

        public static void LogErrorFormat(string format, params object[] args)
        {
            Write("Error", string.Format(format, args));
        }

        public static void LogException(Exception exception)
        {
            Write("Exception", exception);
        }

        public static void LogException(Exception exception, Object context)
        {
            Write("Exception", exception);
        }

        public static void Assert(bool condition)
        {
            if (!condition)
                Write("Assertion failed", "");
        }

        public static void Assert(bool condition, object message)
        {
            if (!condition)
                Write("Assertion failed", message);
        }
    }
}
