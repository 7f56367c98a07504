// Stand-in for Unity: logging to standard output.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Prints plain lines, warnings prefixed, not Unity's typed console entries.
    /// </summary>
    public static class Debug
    {
        public static void Log(object message)
        {
            EngineLog.Line(Text(message));
        }

        public static void LogWarning(object message)
        {
            EngineLog.Line("Warning: " + Text(message));
        }

        public static void LogError(object message)
        {
            EngineLog.Error(Text(message));
        }

        public static void LogException(Exception exception)
        {
            EngineLog.Exception(exception);
        }

        private static string Text(object message)
        {
            return message == null ? "Null" : message.ToString();
        }
    }
}
