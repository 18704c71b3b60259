using System.Collections.Generic;

namespace TrainingManager
{
    public static class TMScriptListExtensions
    {
        /// <summary>
        /// Adds the script unless one with the same file and method is already listed.
        /// </summary>
        public static void AddWithCheck(this List<TMScript> scripts, TMScript script)
        {
            if (!scripts.Exists(s => s.FileName == script.FileName && s.MethodName == script.MethodName))
            {
                scripts.Add(script);
            }
        }
    }
}
