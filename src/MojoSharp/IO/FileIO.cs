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
            return File.ReadAllText(ScriptPath(exerciseFolder, fileName));
        }

        /// <summary>
        /// Writes the script, creating the exercise's scripts folder when there is none yet.
        /// </summary>
        public static void WriteScript(string code, string exerciseFolder, string fileName)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(ScriptPath(exerciseFolder, fileName)));
            File.WriteAllText(ScriptPath(exerciseFolder, fileName), code);
        }

        private static string ScriptPath(string exerciseFolder, string fileName)
        {
            return Path.Combine(Application.streamingAssetsPath, "TrainingManager", exerciseFolder, "scripts", fileName);
        }
    }
}
