/*
 * Sets up VR for each scene. When a VR device is present, it attaches the Leap Motion rig to the
 * main camera if configured, moves the debug center to the camera and loads the calibration for
 * the exercise's vehicle type. If the autocalibrate setting is on, readiness waits until the user
 * accepts a popup, which recenters head tracking; otherwise, and always without VR, the service
 * reports ready at once. FinalizeInScene destroys the rig and shuts down the Leap Motion
 * controller created with the service.
 */
using Leap;
using TellaDor.Configuration;
using TellaDor.Configuration.UIConstants;
using TellaDor.HUD;
using System;
using UnityEngine;
using UnityEngine.XR;
using Zenject;

namespace TellaDor.Services.VR
{
    public class SceneVRService : ISceneVRService
    {
        [Inject]
        private IGlobalVRService globalVrService;
        [Inject]
        private IAWSCameraService cameraService;
        [Inject] private IContextService _contextService;
        [Inject] private IGUIService _guiService;
        [Inject] private IConfiguration _configuration;
        private PopUpData _pdata;

        public string ServiceName { get; private set; }
        public bool IsServiceReady { get; private set; }

        public event ServiceReady OnServiceReady;

        public event ServiceInitializationFailed OnServiceFailed;


        

        private GameObject leapRig;

        /// <summary>
        /// Created along with the service and disposed and set to null in FinalizeInScene, so that
        /// method runs once per instance.
        /// </summary>
        Controller checkLeapController = new Controller();

        

        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            if (globalVrService.IsVR())
            {
                if (globalVrService.UsesLeapMotion())
                {
                    SpawnLeapMotionRig();
                }

                globalVrService.SetDebugCenter(cameraService.MainCamera);

                // A VEHICLE_TYPE exercise parameter selects that vehicle's calibration file;
                // without it, the default file is loaded.
                if (_contextService.ModifiedExerciseParameteres.TryGetValue("VEHICLE_TYPE", out var vehicle))
                {
                    globalVrService.LoadCalibration(vehicle);
                }
                else
                {
                    globalVrService.LoadCalibration();
                }

                bool autocalibrate;
                try
                {
                    // An exception from the configuration, such as a missing key, turns
                    // autocalibration off.
                    autocalibrate = _configuration.GetIntValue("Configuration_Autocalibrate_VR") != 0;
                }
                catch (Exception)
                {
                    autocalibrate = false; //No-OP
                }

                if (autocalibrate)
                {
                    ShowAutoCalibrationPopup();
                    // Returns without reporting ready; OnAcceptPopup does that once the popup's
                    // accept callback runs.
                    return;
                }

                IsServiceReady = true;
                if (ObjectUtil.IsNotNull(OnServiceReady))
                {
                    OnServiceReady(this);
                }
            }
            else
            {
                IsServiceReady = true;
                if (ObjectUtil.IsNotNull(OnServiceReady))
                {
                    OnServiceReady(this);
                }
            }
        }

        public void FinalizeInScene()
        {
            GameObject.Destroy(leapRig);

            //disable the access to the leap motion
            checkLeapController.ClearPolicy(Controller.PolicyFlag.POLICY_OPTIMIZE_HMD);
            checkLeapController.StopConnection();
            checkLeapController.Dispose();
            checkLeapController = null;

        }

        public void OnExerciseEndInScene()
        {
            // Passing null returns the debug object to the tracked-devices root and hides it.
            globalVrService.SetDebugCenter(null);
        }

        private void SpawnLeapMotionRig()
        {
            // The rig is created only once per service, but each call reparents it under the main
            // camera and resets its local transform.
            if (ObjectUtil.IsNull(leapRig))
            {
                leapRig = UnityEngine.Object.Instantiate<GameObject>(UnityEngine.Resources.Load<GameObject>("LeapRig"));
            }
            leapRig.transform.parent = cameraService.MainCamera;

            TransformUtils.ResetLocalTransform(leapRig.transform);
        }

        private void ResetHeadPosition()
        {
            // Tracking is recentered on the current head pose before the stationary tracking space
            // is set.
            InputTracking.Recenter();
            XRDevice.SetTrackingSpaceType(TrackingSpaceType.Stationary);
        }

        private void ShowAutoCalibrationPopup()
        {
            _pdata = ScriptableObject.CreateInstance<PopUpData>();
            _pdata.title = "locution_2024";
            _pdata.message = "locution_2025";
            _pdata.hideScreenOnShow = false;
            _pdata.buttons = (int)PopUpButtons.Aceptar;

            _guiService.ShowPopup(_pdata, "DefaultBlockPopupPrefab", OnAcceptPopup, POPUP_CLOSE_MODE.ALL);
        }

        private bool OnAcceptPopup(string arg)
        {
            ResetHeadPosition();
            IsServiceReady = true;
            if (ObjectUtil.IsNotNull(OnServiceReady))
            {
                OnServiceReady(this);
            }
            return true;
        }
    }
}
