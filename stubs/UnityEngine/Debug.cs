// Stand-in for UnityEngine's Debug (the Unity engine is not rebuilt here).
// Logs go to stdout when env UNITY_LOG=1; errors always go to stderr and HeadlessEngine.Errors.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            if (Environment.GetEnvironmentVariable("UNITY_LOG") == "1")
            {
                Console.Out.WriteLine(Format(message));
            }
        }

        public static void LogWarning(object message)
        {
            if (Environment.GetEnvironmentVariable("UNITY_LOG") == "1")
            {
                Console.Out.WriteLine("Warning: " + Format(message));
            }
        }

        public static void LogError(object message)
        {
            HeadlessEngine.LogError(Format(message));
        }

        public static void LogException(Exception exception)
        {
            HeadlessEngine.LogError(exception.ToString());
        }

        // Nothing is drawn headless.
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration)
        {
        }

        private static string Format(object message)
        {
            return message == null ? "Null" : message.ToString();
        }
    }
}
