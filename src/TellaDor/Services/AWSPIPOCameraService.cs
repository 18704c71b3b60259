/*
 * Sets up two logic cameras over the student's vehicle and moves them between pivots, or to a free
 * overhead view, on request. InitializeInScene must run first. It registers the vehicle's pivots,
 * adding external-camera pivots when none are active, creates the PI camera as mainCamera and then
 * the PO camera, and places both on the remote driving pivot. Every later change picks its cameras
 * through CamerasOf and their setting through SettingOf, keyed by which camera it is and whether
 * the view is driving.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TellaDor.Services.AWSCamera;
using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>
    /// The instructor's station and replay cameras: the instructor's (PI) camera, which is also the
    /// main one, and the observer's (PO), placed on the student's vehicle pivots (remote) or the
    /// station's own (local), or free above a target.
    /// </summary>
    public class AWSPIPOCameraService : AWSCameraService, IAWSPIPOCameraService
    {
        /// <summary>
        /// The free view sits 10 m above and 15 m behind the target along the world axes, then
        /// looks at it.
        /// </summary>
        private static readonly Vector3 FreeCameraOffset = new Vector3(0f, 10f, -15f);

        private LogicCamera _poCamera;
        private bool _cloneView;

        public override event ServiceReady OnServiceReady;
        public override event ServiceInitializationFailed OnServiceFailed;

        public event Action<bool> OnCloneViewChanged;

        public ILogicCamera PICamera => mainCamera;

        public ILogicCamera POLogicCamera => _poCamera;

        /// <summary>
        /// Setting the same value again raises no event; only real changes reach
        /// OnCloneViewChanged.
        /// </summary>
        public bool CloneView
        {
            get { return _cloneView; }
            set
            {
                if (_cloneView == value)
                {
                    return;
                }
                _cloneView = value;
                OnCloneViewChanged?.Invoke(value);
            }
        }

        public override void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            // Without a student vehicle the service reports failure and never becomes ready, so
            // both cameras stay unset.
            if (ObjectUtil.IsNull(_vehicleService.RemoteMotorVehicle))
            {
                OnServiceFailed?.Invoke(this, (int)ErrorServiceCode.FailedInSetup, SEVERITY.ERROR, "No student vehicle to place the cameras on");
                return;
            }
            InitializeSettingsAndBehaviours();
            var vehicle = _vehicleService.RemoteMotorVehicle;
            // External pivots are instantiated only when a vehicle factory exists and no pivot in
            // the model already has EXTERNAL active.
            if (ObjectUtil.IsNotNull(_vehicleFactoryService) && !vehicle.Model3D.GetComponentsInChildren<Pivot>().Any(p => p.IsPivotTypeActive(PIVOT_TYPE.EXTERNAL)))
            {
                var externalCameras = _vehicleFactoryService.UserVehicleFactory.IntantiateExternalCameraPivots();
                if (ObjectUtil.IsNotNull(externalCameras))
                {
                    vehicle.AddChild(externalCameras.transform);
                }
            }
            // Only pivots on active objects under Model3D are found, because
            // GetComponentsInChildren is called without includeInactive.
            foreach (var pivot in vehicle.Model3D.GetComponentsInChildren<Pivot>())
            {
                _pivotHandler.AddPivot(pivot, true);
            }

            var camParams = new CamParams(_configuration, exerciseConfiguration);
            // Both cameras share camParams and so get the same screen count; they start with the
            // PI and PO driving settings.
            mainCamera = (LogicCamera)_cameraSystem.CreateCamera(settingsByType[LOGIC_CAMERAS.PI], camParams);
            _poCamera = (LogicCamera)_cameraSystem.CreateCamera(settingsByType[LOGIC_CAMERAS.PO], camParams);
            // Readiness is flagged only after both cameras sit on the remote driving pivot.
            ChangeToRemoteDrivingCamera(APPLY_ON_CAMERA.BOTH);

            IsServiceReady = true;
            OnServiceReady?.Invoke(this);
        }

        public void ActivateFreeCamera(APPLY_ON_CAMERA applyOnCamera, GameObject target)
        {
            // A null target centres the free view on the world origin.
            Vector3 centre = ObjectUtil.IsNull(target) ? Vector3.zero : target.transform.position;
            foreach (var camera in CamerasOf(applyOnCamera))
            {
                _cameraSystem.ChangeRenderMode(camera, SettingOf(camera, PIVOT_TYPE.SCENE));
                // The camera is detached to world space first, so the position and LookAt below
                // are absolute.
                camera.transform.SetParent(null, false);
                camera.transform.position = centre + FreeCameraOffset;
                camera.transform.LookAt(centre);
                camera.Pivot = null;
                camera.Behaviour = CAMERA_BEHAVIOUR.ORBITAL;
                camera.State = TCameraState.SCENE;
                Debug.Log($"Camera {camera.name}: free view over {(ObjectUtil.IsNull(target) ? "the scene" : target.name)}");
                // The pivot reported to listeners is null for the free view.
                NotifyPivotChanged(camera, null, PIVOT_TYPE.SCENE);
            }
        }

        public void ChangeToRemoteDrivingCamera(APPLY_ON_CAMERA applyOnCamera)
        {
            // Both driving helpers use the first DRIVING pivot of their source; if there is none,
            // ChangeTo leaves the cameras where they are.
            ChangeTo(applyOnCamera, _pivotHandler.FirstPivot(PIVOT_SOURCE.REMOTE, PIVOT_TYPE.DRIVING), PIVOT_TYPE.DRIVING);
        }

        public void ChangeToLocalDrivingCamera(APPLY_ON_CAMERA applyOnCamera)
        {
            ChangeTo(applyOnCamera, _pivotHandler.FirstPivot(PIVOT_SOURCE.LOCAL, PIVOT_TYPE.DRIVING), PIVOT_TYPE.DRIVING);
        }

        public void NextRemoteExternalCamera(APPLY_ON_CAMERA applyOnCamera)
        {
            NextExternal(applyOnCamera, PIVOT_SOURCE.REMOTE);
        }

        public void NextLocalExternalCamera(APPLY_ON_CAMERA applyOnCamera)
        {
            NextExternal(applyOnCamera, PIVOT_SOURCE.LOCAL);
        }

        public override void FinalizeInScene()
        {
            UnityEngine.Object.Destroy(_poCamera);
            base.FinalizeInScene();
        }

        private void NextExternal(APPLY_ON_CAMERA applyOnCamera, PIVOT_SOURCE source)
        {
            List<Pivot> pivots;
            // NextPivot fills the list, and only its first entry is used, for every selected
            // camera.
            _pivotHandler.NextPivot(source, PIVOT_TYPE.EXTERNAL, applyOnCamera, out pivots);
            ChangeTo(applyOnCamera, pivots[0], PIVOT_TYPE.EXTERNAL);
        }

        /// <summary>
        /// The cameras take the pivot with the setting of their kind and view; with no such pivot
        /// they stay where they are.
        /// </summary>
        private void ChangeTo(APPLY_ON_CAMERA applyOnCamera, Pivot pivot, PIVOT_TYPE type)
        {
            if (ObjectUtil.IsNull(pivot))
            {
                Debug.LogError(string.Format("AWSPIPOCameraService There isn't pivot with type [{0}] for [{1}]", type, applyOnCamera));
                return;
            }
            foreach (var camera in CamerasOf(applyOnCamera))
            {
                // Driving pivots get SIM_DRIVER and every other type gets PARENT, targeting the
                // pivot's own object; the behaviour and setting are applied before the pivot move.
                ChangeBehaviour(camera, type == PIVOT_TYPE.DRIVING ? CAMERA_BEHAVIOUR.SIM_DRIVER : CAMERA_BEHAVIOUR.PARENT, pivot.gameObject, pivot);
                _cameraSystem.ChangeRenderMode(camera, SettingOf(camera, type));
                ChangePivot(camera, pivot, type);
            }
        }

        /// <summary>
        /// A lazy sequence: PI_CAMERA yields mainCamera only, PO_CAMERA yields _poCamera only, and
        /// BOTH yields mainCamera then _poCamera.
        /// </summary>
        private IEnumerable<LogicCamera> CamerasOf(APPLY_ON_CAMERA applyOnCamera)
        {
            if (applyOnCamera != APPLY_ON_CAMERA.PO_CAMERA)
            {
                yield return mainCamera;
            }
            if (applyOnCamera != APPLY_ON_CAMERA.PI_CAMERA)
            {
                yield return _poCamera;
            }
        }

        /// <summary>
        /// Any camera other than mainCamera gets a PO setting. Any type other than DRIVING, such as
        /// SCENE or CINEMATIC, takes the external setting, so the free view on the PI camera uses
        /// PI_EXTERNAL.
        /// </summary>
        private LogicCameraSetting SettingOf(LogicCamera camera, PIVOT_TYPE type)
        {
            bool driving = type == PIVOT_TYPE.DRIVING;
            if (camera == mainCamera)
            {
                return settingsByType[driving ? LOGIC_CAMERAS.PI : LOGIC_CAMERAS.PI_EXTERNAL];
            }
            return settingsByType[driving ? LOGIC_CAMERAS.PO : LOGIC_CAMERAS.PO_EXTERNAL];
        }
    }
}
