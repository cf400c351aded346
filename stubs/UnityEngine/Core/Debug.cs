// Stand-in for UnityEngine.Debug (the engine is not rebuilt): each message is one line on standard output and in EngineHost.Log.
using System;

namespace UnityEngine
{
    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public static class Debug
    {
        internal static void Write(LogType type, object message, string stack = "")
        {
            string text = message is null ? "Null" : message.ToString();
            string line = (type == LogType.Log ? "" : "[" + type + "] ") + text;
            EngineHost.Log.Add(line);
            if (EngineHost.EchoLog) Console.WriteLine(line.Replace("\r", "").Replace("\n", " | "));
            Application.RaiseLog(text, stack ?? "", type);
        }

        public static void Log(object message) => Write(LogType.Log, message);
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        public static void LogError(object message) => Write(LogType.Error, message);
        public static void LogException(Exception exception) => Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace);

        /// <summary>
        /// DrawLine and DrawRay have empty bodies in this stub and draw nothing, unlike Unity,
        /// which draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }
}
