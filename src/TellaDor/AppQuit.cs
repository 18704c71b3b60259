using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using TellaDor.Services;
using UnityEngine;

namespace TellaDor
{
    /// <summary>
    /// Quits the program, optionally handing over to another program of the installation.
    /// </summary>
    public static class AppQuit
    {
        /// <summary>
        /// The installation folder: the one holding the program's data folder.
        /// </summary>
        public static string AppRoot()
        {
            return Path.GetFullPath(Path.Combine(Application.dataPath, ".."));
        }

        /// <summary>
        /// Starts the program at the path under the root with the argument, when a path is given,
        /// and quits on the next frame.
        /// </summary>
        public static void CloseApp(ICoroutineService coroutineService, string root, string path, string argument)
        {
            if (!string.IsNullOrEmpty(path))
            {
                Process.Start(Path.Combine(root, path), argument ?? string.Empty);
            }
            coroutineService.StartCoroutine(typeof(AppQuit), Quit());
        }

        private static IEnumerator<float> Quit()
        {
            yield return CoroutineUtils.WaitForTheNextFrame();
            Application.Quit();
        }
    }
}
