using System.IO;
using UnityEngine;

namespace MojoSharp.IO
{
    /// <summary>
    /// Reads exercise scripts from the "scripts" folder of a Training Manager exercise folder.
    /// </summary>
    public static class FileIO
    {
        public static string ReadScript(string exerciseFolder, string fileName)
        {
            return File.ReadAllText(Path.Combine(Application.streamingAssetsPath, "TrainingManager", exerciseFolder, "scripts", fileName));
        }
    }
}
