// Stand-in for UnityEngine.Debug (Unity engine, not available here): one console line per message, prefixed by its level; drawing is a no-op.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        static void Write(LogType type, object message, string stackTrace = "")
        {
            string text = message is null ? "Null" : message.ToString();
            Console.WriteLine("[" + type + "] " + text.Replace("\n", " | "));
            Application.RaiseLog(text, stackTrace, type);
        }

        static void WriteException(Exception e)
        {
            string trace = e.StackTrace ?? "";
            int cut = trace.IndexOf('\n');
            string first = (cut < 0 ? trace : trace.Substring(0, cut)).Trim();
            Write(LogType.Exception, e.GetType().FullName + ": " + e.Message + (first.Length > 0 ? " (" + first + ")" : ""), e.ToString());
        }

        public static void Log(object message) => Write(LogType.Log, message);

        public static void LogWarning(object message) => Write(LogType.Warning, message);

        public static void LogError(object message) => Write(LogType.Error, message);

        public static void LogException(Exception exception) => WriteException(exception);

        public static void LogFormat(string format, params object[] args) => Write(LogType.Log, string.Format(format, args));

        /// <summary>
        /// DrawLine draws nothing in this stub and ignores all its arguments. Unity shows the line
        /// in the Scene view for the given duration.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f, bool depthTest = true)
        {
        }

    }
}
