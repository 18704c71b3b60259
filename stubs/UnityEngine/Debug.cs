// Stand-in for UnityEngine: Debug, logging to standard output.
using System;
using System.Globalization;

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

    public static class Debug
    {
        public static void Log(object message) => Write(LogType.Log, message, null);

        public static void Log(object message, Object context) => Write(LogType.Log, message, null);

        public static void LogFormat(string format, params object[] args) => Write(LogType.Log, Format(format, args), null);

        public static void LogFormat(Object context, string format, params object[] args) => Write(LogType.Log, Format(format, args), null);

        public static void LogWarning(object message) => Write(LogType.Warning, message, null);

        public static void LogWarning(object message, Object context) => Write(LogType.Warning, message, null);

        public static void LogWarningFormat(string format, params object[] args) => Write(LogType.Warning, Format(format, args), null);

        public static void LogWarningFormat(Object context, string format, params object[] args) => Write(LogType.Warning, Format(format, args), null);

        public static void LogError(object message) => Write(LogType.Error, message, null);

        public static void LogError(object message, Object context) => Write(LogType.Error, message, null);

        public static void LogErrorFormat(string format, params object[] args) => Write(LogType.Error, Format(format, args), null);

        public static void LogErrorFormat(Object context, string format, params object[] args) => Write(LogType.Error, Format(format, args), null);

        public static void LogException(Exception exception) => LogException(exception, null);

        public static void LogException(Exception exception, Object context)
        {
            Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? string.Empty);
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0f, bool depthTest = true)
        {
        }

        private static string Format(string format, object[] args) => string.Format(CultureInfo.InvariantCulture, format, args);

        private static void Write(LogType type, object message, string stackTrace)
        {
            string text = message == null ? "Null" : message.ToString();
            string prefix;
            switch (type)
            {
                case LogType.Warning:
                    prefix = "[Warning] ";
                    break;
                case LogType.Log:
                    prefix = string.Empty;
                    break;
                default:
                    prefix = "[Error] ";
                    break;
            }
            Console.Out.WriteLine(prefix + text);
            Application.RaiseLog(text, stackTrace ?? string.Empty, type);
        }
    }
}
