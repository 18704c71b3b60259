using TellaDor.Services.AWSCamera;
using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>
    /// The driving camera on the user vehicle, its views and effects; disposed with its scene.
    /// </summary>
    public interface IAWSCameraService : ISceneService, System.IDisposable
    {
        Transform MainCamera { get; }

        ILogicCamera MainLogicCamera { get; }

        event CameraPivotChanged OnCameraPivotChanged;

        event CeilingChanged OnCeilingChanged;

        void EnableCameras(bool enable);

        void EnableCamerasWithLayer(bool enable, string layer);

        void OnBreathalyerLevel(BreathalyzerLevel level);

        void OnTirednessLevel(TirednessLevel level);
    }
}
