/*
 * Starts two external helpers from a built player, a bundled executable and a batch file. Neither
 * is awaited, and launch errors are logged, not thrown.
 */
using System;
using UnityEngine;

public class SMKsessionBatch
{
    private const string LOG_CAT  = "SMKsessionBatch";
    
    public static void RunSessionBatch()
    {
        // Inside the Unity editor both launchers return at once.
        if (Application.isEditor) return;
        try
        {
            System.Diagnostics.Process batch = new System.Diagnostics.Process();
            batch.StartInfo.WorkingDirectory = FileNamesPaths.GetApplicationPath();
            Debug.Log("SMKsessionBatchRun batch WorkingDirectory " + batch.StartInfo.WorkingDirectory);
            // The executable lives under the player's data folder, while the working directory
            // comes from FileNamesPaths.
            batch.StartInfo.FileName = Application.dataPath + "/Managed/SMKsessionBatch.exe";
            // With UseShellExecute false, FileName must be an executable, and CreateNoWindow can
            // take effect.
            batch.StartInfo.UseShellExecute = false;
            batch.StartInfo.CreateNoWindow = true;
            batch.EnableRaisingEvents = false;
            batch.Start();
        }
        catch (Exception e)
        {
            Debug.LogError("SMKsessionBatch " + "Error running SMKSessionBatch " + e.Message);
        }
    }

    public static void RunFinalBatch()
    {
    
        if (Application.isEditor) return;
        try
        {
            var i = new System.Diagnostics.ProcessStartInfo
            {
                WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden,
                WorkingDirectory = FileNamesPaths.GetApplicationPath().Replace("//","/").Replace("/","\\"),
                Arguments =  "",
                FileName = "FinalBatch.bat"
            };

            System.Diagnostics.Process.Start(i);
        }
        catch (Exception e)
        {
            Debug.LogError("SMKsessionBatch " + "Error running FinalBatch" + e.Message);
        }
    }
}
