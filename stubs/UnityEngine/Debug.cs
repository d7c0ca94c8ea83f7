// Stand-in for the Unity engine (UnityEngine.Debug, LogType): log lines on the console with their level.
using System;

namespace UnityEngine
{
    public enum LogType
    {
        Error,
        Assert,
        Warning,
        Log,
        Exception
    }

    /// <summary>Each message is one console line: "[Log] ...", "[Warning] ...", "[Error] ...", "[Exception] ...".</summary>
    public class Debug
    {
        public static void Log(object message) { Write(LogType.Log, message); }

        public static void LogWarning(object message) { Write(LogType.Warning, message); }

        public static void LogError(object message) { Write(LogType.Error, message); }

        public static void LogException(Exception exception) { Write(LogType.Exception, exception); }

        private static void Write(LogType type, object message)
        {
            Console.WriteLine("[" + type + "] " + (message == null ? "Null" : message.ToString()));
        }
    }
}
