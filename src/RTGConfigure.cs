using RTG;
using UnityEngine;

/// <summary>
/// Sets the transform gizmos up for the editor: they work with the camera the gizmo app focuses.
/// </summary>
public static class RTGConfigure
{
    public static void ConfigureRTG()
    {
        RTGizmosEngine.Get.WorkCamera = Object.FindObjectOfType<RTFocusCamera>().TargetCamera;
    }
}
