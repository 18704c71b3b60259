/*
 * Subscribes to the camera service's pivot-change event on init and unsubscribes on finalize; the
 * handler receives the camera, the pivot and its pivot type.
 */
using TellaDor.Services.Audio.Config;
using TellaDor.Services.AWSCamera;
using Zenject;

namespace TellaDor.Services.Audio.Managers
{
    public class CameraAudioManager : BaseAudioManager
    {
        [Inject]
        private IAWSCameraService cameraService = default;

        protected override void InitManager()
        {
            cameraService.OnCameraPivotChanged += OnPivotChanged;
        }

        protected override void FinalizeManager()
        {
            cameraService.OnCameraPivotChanged -= OnPivotChanged;
        }

        private void OnPivotChanged(ILogicCamera camera, Pivot pivot, PIVOT_TYPE type)
        {

        }
    }
}
