using Perception;
using TellaDor.Services.AWSCamera;
using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>
    /// The driving camera on the user vehicle, its views and effects.
    /// </summary>
    public interface IAWSCameraService : ISceneService
    {
        Transform MainCamera { get; }

        ILogicCamera MainLogicCamera { get; }

        event CameraPivotChanged OnCameraPivotChanged;

        event CeilingChanged OnCeilingChanged;

        void EnableCameras(bool enable);

        void EnableCamerasWithLayer(bool enable, string layer);
    }

    public interface ILogicCamera
    {
        ICameraPerceptionController PerceptionController { get; }

        Camera[] EnvironmentCameras { get; }

        GameObject CameraGameObject { get; }

        LogicCameraSetting Setting { get; }

        void ApplyBreathalyerLevel(BreathalyzerLevel level);

        void ApplyTirednessLevel(TirednessLevel level);

        void ApplyNextBreathalyerLevel(bool nextLevel);

        void ApplyNextTirednessLevel(bool nextLevel);
    }

    /// <summary>
    /// A logic camera that also drives a headset, with the camera that renders the HUD in VR.
    /// </summary>
    public interface IVRLogicCameraExtension
    {
        Camera VRHudCamera { get; }
    }
}
