// Stand-in for UnityEngine.Debug: log lines go to standard error, errors are counted for the host and tests.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static bool enabled = Environment.GetEnvironmentVariable("UNITY_LOG") != "0";
        public static int errorCount;
        /// <summary>
        /// Unlike Unity's Application.logMessageReceived, handlers get no stack trace.
        /// </summary>
        public static event Action<string, LogType> LogMessageReceived;

        static void Write(LogType type, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            if (type == LogType.Error || type == LogType.Exception) errorCount++;
            LogMessageReceived?.Invoke(text, type);
            if (enabled) Console.Error.WriteLine("[" + type + "] " + text);
        }

        public static void Log(object message) { Write(LogType.Log, message); }
        public static void LogWarning(object message) { Write(LogType.Warning, message); }
        public static void LogError(object message) { Write(LogType.Error, message); }
        public static void LogException(Exception exception) { Write(LogType.Exception, exception); }
    }

    /// <summary>
    /// Unity's Assert value, 1, is absent.
    /// </summary>
    public enum LogType { Error = 0, Warning = 2, Log = 3, Exception = 4 }
}
