using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>
    /// The Training Manager editor's camera: its view mode, position, layers and vegetation.
    /// </summary>
    public interface ITmEditorCameraService
    {
        Camera GetCamera();

        void ChangeCameraMode(TmCameraModes cameraMode);

        void UpdateCameraPosition(Vector3 position);

        void ToggleVegetation();
    }
}
