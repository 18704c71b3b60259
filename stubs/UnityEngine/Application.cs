// Stand-in for UnityEngine: Application.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        public static bool isEditor => false;

        public static string dataPath => Folder("Assets");

        public static string streamingAssetsPath => Folder("Assets/StreamingAssets");

        public static string temporaryCachePath => Path.Combine(Path.GetTempPath(), productName);

        public static int targetFrameRate { get; set; } = -1;

        public static string productName { get; set; } = "Program";

        public static string RootFolder { get; set; }

        private static string Folder(string name)
        {
            string root = RootFolder ?? AppContext.BaseDirectory;
            return Path.Combine(root, name).Replace('\\', '/');
        }

        public static void Quit()
        {
            Quit(0);
        }

        public static void Quit(int exitCode)
        {
            // This only sets flags for the engine loop, unlike Unity's Quit, which closes the
            // application.
            EngineLoop.QuitRequested = true;
            EngineLoop.ExitCode = exitCode;
        }

        /// <summary>
        /// No browser on the console: the host prints the address.
        /// </summary>
        public static void OpenURL(string url)
        {
            Console.Out.WriteLine("Browser: " + url);
        }

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            logMessageReceived?.Invoke(condition, stackTrace, type);
        }

        internal static void Reset()
        {
            logMessageReceived = null;
            targetFrameRate = -1;
        }
    }
}
