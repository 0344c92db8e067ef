// Stand-in for UnityEngine's Debug (engine not available here): writes each message to standard error and raises Application.logMessageReceived.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Write(LogType.Log, ToText(message), "");
        }

        /// <summary>
        /// The context is ignored; in Unity it links the console entry to that object.
        /// </summary>
        public static void Log(object message, Object context)
        {
            Log(message);
        }

        public static void LogFormat(string format, params object[] args)
        {
            Write(LogType.Log, string.Format(format, args), "");
        }

        public static void LogWarning(object message)
        {
            Write(LogType.Warning, ToText(message), "");
        }

        public static void LogWarning(object message, Object context)
        {
            LogWarning(message);
        }

        public static void LogWarningFormat(string format, params object[] args)
        {
            Write(LogType.Warning, string.Format(format, args), "");
        }

        public static void LogError(object message)
        {
            Write(LogType.Error, ToText(message), Environment.StackTrace);
        }

        public static void LogError(object message, Object context)
        {
            LogError(message);
        }

        public static void LogErrorFormat(string format, params object[] args)
        {
            Write(LogType.Error, string.Format(format, args), Environment.StackTrace);
        }

        public static void LogException(Exception exception)
        {
            Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.ToString());
        }

        public static void LogException(Exception exception, Object context)
        {
            LogException(exception);
        }

        private static string ToText(object message)
        {
            return message == null ? "Null" : message.ToString();
        }

        private static void Write(LogType type, string condition, string stackTrace)
        {
            Console.Error.WriteLine(type == LogType.Exception ? "[" + type + "] " + stackTrace : "[" + type + "] " + condition);
            int mainThread = EngineRuntime.MainThreadId;
            // MainThreadId is 0 until the first frame or scene load, and until then messages from
            // any thread reach the handlers.
            if (mainThread == 0 || mainThread == Environment.CurrentManagedThreadId)
            {
                Application.RaiseLogMessage(condition, stackTrace, type);
            }
        }
    }
}
