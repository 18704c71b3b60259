/*
 * Configures a single camera button: a clone flag, the CAMERA_TYPES value it targets, a
 * student-camera flag and an APPLY_ON_CAMERA setting.
 */
using TellaDor.Networking.Message;
using TellaDor.Services;
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_PI_CameraButton : AbstractHComponentDescriptor
    {
        public bool IsCloneButton;
        public CAMERA_TYPES CameraButtonType;
        [Tooltip("True is student external camera. False is instructor external camera")]
        public bool ShowStudentCamera;
        public APPLY_ON_CAMERA ApplyOnCamera;
    }
}
