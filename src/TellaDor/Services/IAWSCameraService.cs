using UnityEngine;

namespace TellaDor.Services
{
    public interface IAWSCameraService
    {
        ILogicCamera MainLogicCamera { get; }
    }

    public interface ILogicCamera
    {
    }

    /// <summary>
    /// A logic camera that also drives a headset, with the camera that renders the HUD in VR.
    /// </summary>
    public interface IVRLogicCameraExtension
    {
        Camera VRHudCamera { get; }
    }
}
