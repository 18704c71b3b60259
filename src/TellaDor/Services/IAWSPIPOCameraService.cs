using System;
using TellaDor.Services.AWSCamera;
using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>
    /// The instructor's (PI) and observer's (PO) cameras: the student's driving and external views,
    /// the station's own, a free view, and the clone view that moves both cameras together.
    /// </summary>
    public interface IAWSPIPOCameraService
    {
        ILogicCamera PICamera { get; }

        ILogicCamera POLogicCamera { get; }

        bool CloneView { get; set; }

        event CameraPivotChanged OnCameraPivotChanged;

        event Action<bool> OnCloneViewChanged;

        void ActivateFreeCamera(APPLY_ON_CAMERA applyOnCamera, GameObject target);

        void ChangeToRemoteDrivingCamera(APPLY_ON_CAMERA applyOnCamera);

        void ChangeToLocalDrivingCamera(APPLY_ON_CAMERA applyOnCamera);

        void NextRemoteExternalCamera(APPLY_ON_CAMERA applyOnCamera);

        void NextLocalExternalCamera(APPLY_ON_CAMERA applyOnCamera);
    }
}
