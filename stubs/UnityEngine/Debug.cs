// Stand-in for UnityEngine: Debug, logging to standard output.
using System;

namespace UnityEngine
{
    public enum LogType
    {
        Error = 0,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    public static class Debug
    {
        public static void Log(object message) => Write(LogType.Log, message, null);

        public static void LogWarning(object message) => Write(LogType.Warning, message, null);

        /// <summary>
        /// The context object is dropped here, whereas Unity passes it on to its log handler along
        /// with the message.
        /// </summary>
        public static void LogWarning(object message, Object context) => Write(LogType.Warning, message, null);

        public static void LogError(object message) => Write(LogType.Error, message, null);

        public static void LogException(Exception exception) => LogException(exception, null);

        public static void LogException(Exception exception, Object context)
        {
            Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? string.Empty);
        }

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
