using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>
    /// A logic camera that also drives a headset, with the camera that renders the HUD in VR.
    /// </summary>
    public interface IVRLogicCameraExtension
    {
        Camera VRHudCamera { get; }
    }
}
