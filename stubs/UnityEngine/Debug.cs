// Stand-in for UnityEngine.Debug (Unity engine): every log line goes to UnityHost.Output; drawing calls keep nothing.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => UnityHost.Output?.Invoke(Convert.ToString(message));

        /// <summary>
        /// Unity logs warnings as their own log type; here they become ordinary lines with a text
        /// prefix.
        /// </summary>
        public static void LogWarning(object message) => Log("WARNING: " + message);

        public static void LogError(object message) => Log("ERROR: " + message);

        public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));

        public static void LogException(Exception exception) => Log("EXCEPTION: " + exception);

        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }
}
