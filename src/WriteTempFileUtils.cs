/*
 * Writes a list of lines to a text file, overwriting any existing file, after creating the folder
 * found before the last forward slash.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class WriteTempFileUtils : MonoBehaviour
{
    public static void WriteFile(string fileName, List<string> lines)
    {
        CreateDirectory(ExtractDirectory(fileName));
        
        using (StreamWriter file = new StreamWriter(fileName))
        {
            file.AutoFlush = true;

            foreach (string line in lines)
            {
                file.WriteLine(line);
            }
        }
    }
    
    public static void CreateDirectory(string directory)
    {
        if (!Directory.Exists(directory))
        {
            Directory.CreateDirectory(directory);
        }
    }
    
    public static string ExtractDirectory(string fileName)
    {
        // logs/run/out.txt gives logs/run. A name without / makes LastIndexOf return -1 and
        // Substring throw.
        return fileName.Substring(0, fileName.LastIndexOf("/"));
    }
}
