using System.IO;
using UnityEngine;

/// <summary>
/// Paths of the program's folders.
/// </summary>
public static class FileNamesPaths
{
    /// <summary>
    /// The folder that holds the player's data folder, with '/' separators and a trailing '/'.
    /// </summary>
    public static string GetApplicationPath()
    {
        return Directory.GetParent(Application.dataPath).FullName.Replace("\\", "/") + "/";
    }
}
