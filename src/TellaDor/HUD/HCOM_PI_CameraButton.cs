/*
 * Handles left clicks on one instructor camera button whose descriptor sets its behaviour. A clone
 * button copies its Toggle state into the camera service's CloneView. Other buttons ask the
 * service to switch or cycle a camera, on a target chosen from ApplyOnCamera and CloneView. The
 * remote vehicle's graphic object, which the free camera uses, is captured once the vehicle
 * service is ready and has a remote vehicle, whichever arrives last. Every left click then raises
 * OnClickPISelectable with this button's Selectable.
 */
using System;
using TellaDor.Networking.Message;
using TellaDor.Services;
using UnityEngine;
using UnityEngine.EventSystems;
using VehicleDynamics;
using Zenject;

namespace TellaDor.HUD
{
    public class HCOM_PI_CameraButton : AbstractHComponent, IPointerClickHandler
    {

        private HDES_PI_CameraButton _cameraButtonDescriptor;

        private IAWSPIPOCameraService _poCameraService;
        private IVehicleService _vehicleService;

        /// <summary>
        /// Stays null until HandleOnRemoteVehicle runs, so a free-camera click before then passes
        /// null.
        /// </summary>
        private GameObject remoteVehicle;

        /// <summary>
        /// Raised at the end of each left click, for clone and camera buttons alike.
        /// </summary>
        public event Action<UnityEngine.UI.Selectable> OnClickPISelectable;

        [Inject]
        void ResolveDependencies(IAWSPIPOCameraService cameraService, IVehicleService vehicleService)
        {
            _poCameraService = cameraService;
            _vehicleService = vehicleService;

            // Chains up to two waits. If the service is not ready, HandleOnServiceReady takes
            // over. If it is ready but has no remote vehicle, OnRemoteVehicle is awaited.
            // Otherwise the vehicle is captured at once.
            if (_vehicleService.IsServiceReady)
            {
                if (_vehicleService.RemoteMotorVehicle != null)
                {
                    HandleOnRemoteVehicle();
                }
                else
                {
                    _vehicleService.OnRemoteVehicle += HandleOnRemoteVehicle;
                }
            }
            else
            {
                _vehicleService.OnServiceReady += HandleOnServiceReady;
            }
        }

        /// <summary>
        /// Keeps a clone button's Toggle in step when CloneView changes in the service; it is
        /// subscribed only for clone buttons.
        /// </summary>
        private void HandleOnCloneViewChanged(bool cloneValue)
        {
            gameObject.GetComponent<UnityEngine.UI.Toggle>().isOn = cloneValue;
            Debug.Log(string.Format("HandleOnCloneViewChanged Clone [{0}]", gameObject.GetComponent<UnityEngine.UI.Toggle>().isOn));
        }

        /// <summary>
        /// The descriptor is cast with as. The clone subscription made here is mirrored in
        /// OnDestroy under the same IsCloneButton check.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);
            _cameraButtonDescriptor = descriptor as HDES_PI_CameraButton;
            if (_cameraButtonDescriptor.IsCloneButton)
            {
                _poCameraService.OnCloneViewChanged += HandleOnCloneViewChanged;
            }

        }

        public override void ShowComponent(object screenData)
        {
        }

        private void HandleOnServiceReady(IService service)
        {
            // Unsubscribes, then captures the remote vehicle or waits for it.
            _vehicleService.OnServiceReady -= HandleOnServiceReady;
            if (_vehicleService.RemoteMotorVehicle != null)
            {
                HandleOnRemoteVehicle();
            }
            else
            {
                _vehicleService.OnRemoteVehicle += HandleOnRemoteVehicle;
            }
        }

        /// <summary>
        /// Detaches itself first, which also suits the direct calls from ResolveDependencies and
        /// HandleOnServiceReady, because removing a handler that was never added changes nothing.
        /// </summary>
        private void HandleOnRemoteVehicle()
        {
            _vehicleService.OnRemoteVehicle -= HandleOnRemoteVehicle;
            remoteVehicle = _vehicleService.RemoteMotorVehicle.GraphicVehicle.gameObject;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // Only the left button acts; right and middle clicks are dropped before
            // OnClickPISelectable is raised.
            if (eventData.button != PointerEventData.InputButton.Left)
            {
                return;
            }

            if (_cameraButtonDescriptor.IsCloneButton)
            {
                Debug.Log(string.Format("OnClick Clone [{0}]", gameObject.GetComponent<UnityEngine.UI.Toggle>().isOn));
                _poCameraService.CloneView = gameObject.GetComponent<UnityEngine.UI.Toggle>().isOn;
            }
            else
            {
                Debug.Log(string.Format("OnClick [{0}] on [{1}]", _cameraButtonDescriptor.CameraButtonType, _cameraButtonDescriptor.ApplyOnCamera));
                // A button aimed at the PO camera turns clone view off first, so the next line
                // picks its own target instead of BOTH.
                if (_cameraButtonDescriptor.ApplyOnCamera == APPLY_ON_CAMERA.PO_CAMERA)
                {
                    _poCameraService.CloneView = false;
                }
                // Example: a button whose ApplyOnCamera is not PO_CAMERA applies to BOTH while
                // CloneView is true; with CloneView false it applies to its own ApplyOnCamera.
                APPLY_ON_CAMERA applyOnCamera = _poCameraService.CloneView ? APPLY_ON_CAMERA.BOTH : _cameraButtonDescriptor.ApplyOnCamera;
                switch (_cameraButtonDescriptor.CameraButtonType)
                {
                    case CAMERA_TYPES.FREE_CAMERA:
                        _poCameraService.ActivateFreeCamera(applyOnCamera, remoteVehicle);
                        break;
                    case CAMERA_TYPES.DRIVING_CAMERA:
                        // ShowStudentCamera selects the remote driving camera over the local one;
                        // the external case below uses it the same way to cycle cameras.
                        if (_cameraButtonDescriptor.ShowStudentCamera)
                        {
                            _poCameraService.ChangeToRemoteDrivingCamera(applyOnCamera);
                        }
                        else
                        {
                            _poCameraService.ChangeToLocalDrivingCamera(applyOnCamera);
                        }
                        break;
                    case CAMERA_TYPES.EXTERNAL_CAMERA:
                        if (_cameraButtonDescriptor.ShowStudentCamera)
                        {
                            _poCameraService.NextRemoteExternalCamera(applyOnCamera);
                        }
                        else
                        {
                            _poCameraService.NextLocalExternalCamera(applyOnCamera);
                        }
                        break;
                    default: break;
                }
            }
            if (OnClickPISelectable != null)
            {
                OnClickPISelectable(GetComponent<UnityEngine.UI.Selectable>());
            }
        }

        /// <summary>
        /// Uses the same IsCloneButton condition as InitializeComponent, so the handler added there
        /// is the one removed.
        /// </summary>
        void OnDestroy()
        {
            if (_cameraButtonDescriptor.IsCloneButton)
            {
                _poCameraService.OnCloneViewChanged -= HandleOnCloneViewChanged;
            }
        }
    }
}
