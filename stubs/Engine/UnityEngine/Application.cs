// Stand-in for UnityEngine's Application (engine not available here): app settings, log event, OpenURL (logged) and Quit (ends the run via EngineRuntime).
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        private static string _persistentDataPath;

        public static event LogCallback logMessageReceived;

        public static string identifier
        {
            get { return "com.standin.wordgame"; }
        }

        public static string version
        {
            get { return "1.0"; }
        }

        /// <summary>
        /// A folder under the system temp path; Unity returns a per-application data folder.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                if (_persistentDataPath == null)
                {
                    _persistentDataPath = Path.Combine(Path.GetTempPath(), "wordgame-standin");
                    Directory.CreateDirectory(_persistentDataPath);
                }
                return _persistentDataPath;
            }
        }

        public static string streamingAssetsPath
        {
            get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); }
        }

        /// <summary>
        /// Settable here; read-only in Unity.
        /// </summary>
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

        public static bool runInBackground { get; set; }

        public static int targetFrameRate { get; set; } = -1;

        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL " + url);
            EngineRuntime.RecordOpenedUrl(url);
        }

        /// <summary>
        /// Unlike Unity, this does not end the process: it only logs, sets
        /// EngineRuntime.QuitRequested and raises Quitting.
        /// </summary>
        public static void Quit()
        {
            Debug.Log("Application.Quit");
            EngineRuntime.RequestQuit();
        }

        internal static void RaiseLogMessage(string condition, string stackTrace, LogType type)
        {
            LogCallback handler = logMessageReceived;
            if (handler == null)
            {
                return;
            }
            try
            {
                handler(condition, stackTrace, type);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("[Exception] in logMessageReceived handler: " + e);
            }
        }

        internal static void ResetSettings()
        {
            logMessageReceived = null;
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
            systemLanguage = SystemLanguage.English;
            runInBackground = false;
            targetFrameRate = -1;
        }
    }
}
