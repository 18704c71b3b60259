/*
 * Applies camera overrides to this GameObject's Pivot when the PI/PO camera service reports a
 * camera moving to a pivot. This only happens in replay or instructor mode. Zenject calls Resolve;
 * in any other mode Resolve returns early, so no handlers are attached and the component does
 * nothing. In those two modes it subscribes to OnCameraPivotChanged. For each event that names
 * this pivot, it finds the override entry for the event's pivot type and passes its behaviour and
 * its PI or PO setting to the camera system.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenject;
using VehicleDynamics;
using TellaDor.SimulatorModes;

namespace TellaDor.Services.AWSCamera
{
    /// <summary>
    /// Serializable entry that pairs a pivot type, DRIVING by default, with one behaviour and
    /// separate camera settings. HandleOnCameraPivotChanged uses OverridePICameraSetting for PI
    /// cameras and OverridePOCameraSetting for PO cameras.
    /// </summary>
    [System.Serializable]
    public class OverridePivotInPIType
    {
        public PIVOT_TYPE pivotType = PIVOT_TYPE.DRIVING;
        public CAMERA_BEHAVIOUR OverrideCameraBehaviour;
        public BEHAVIOUR_TARGET BehaviourTarget;
        public LogicCameraSetting OverridePICameraSetting;
        public LogicCameraSetting OverridePOCameraSetting;

        public OverridePivotInPIType(PIVOT_TYPE pivotType)
        {
            this.pivotType = pivotType;
        }
    }

    [RequireComponent(typeof(Pivot))]
    public class OverridePivotInPI : MonoBehaviour
    {
        [HideInInspector]
        public List<OverridePivotInPIType> Pivots = new List<OverridePivotInPIType>();
        private const string logTag = "OverridePivotInPI";

        private IAWSPIPOCameraService _pipoCameraService;
        private IAWSCameraSystem _cameraSystem;
        private IVehicleService _vehicleService;
        /// <summary>
        /// Set to the first child of the transform of the main vehicle's PICameraPivotDescritor.
        /// This happens either in Resolve or when the vehicle service becomes ready.
        /// </summary>
        private GameObject vehicleGO;

        private Pivot localPivot;
        private void Awake()
        {
            localPivot = GetComponent<Pivot>();
        }

        [Inject]
        private void Resolve([InjectOptional]IAWSPIPOCameraService pipoCameraService, IVehicleService vehicleService, [InjectOptional]  IAWSCameraSystem cameraSystem, ISimulatorModes simMode)
        {
            // Only replay or instructor mode gets past this check. In other modes every service
            // field stays null, so the null check in OnDestroy skips unsubscribing.
            if(!simMode.IsReplayMode() && !simMode.IsInstructorMode())
            {
                return;
            }

            _pipoCameraService = pipoCameraService;
            _cameraSystem = cameraSystem;
            _vehicleService = vehicleService;
            
            // If the vehicle service is already ready, the child object is read now. Otherwise the
            // same lookup waits until OnServiceReady fires.
            if(_vehicleService.IsServiceReady)
            {
                vehicleGO = _vehicleService.MainVehicle.GetComponentInVehicle<PICameraPivotDescritor>().transform.GetChild(0).gameObject;
            }
            else
            {
                _vehicleService.OnServiceReady += HandleOnServiceReady;
            }

            // The PI/PO service is injected as optional, so the handler is attached only when the
            // service was bound.
            if(_pipoCameraService != null)
            {
                _pipoCameraService.OnCameraPivotChanged += HandleOnCameraPivotChanged;
            }
        }

        /// <summary>
        /// Removes itself from the event first so the lookup runs only once, then reads the same
        /// child object as the ready path in Resolve.
        /// </summary>
        private void HandleOnServiceReady(IService service)
        {
            _vehicleService.OnServiceReady -= HandleOnServiceReady;
            vehicleGO = _vehicleService.MainVehicle.GetComponentInVehicle<PICameraPivotDescritor>().transform.GetChild(0).gameObject;
        }

        /// <summary>
        /// The event fires for any pivot, so only events whose pivot Id equals this component's
        /// Pivot Id get past these checks. A null pivot or a missing local Pivot ends the call.
        /// </summary>
        private void HandleOnCameraPivotChanged(ILogicCamera logicCamera, Pivot pivot, PIVOT_TYPE type)
        {
            if(pivot == null || localPivot == null)
            {
                return;
            }

            if(pivot.Id != localPivot.Id)
            {
                return;
            }

            // Null when no entry matches the type. In that case neither branch below applies
            // anything.
            OverridePivotInPIType overridePivotType = GetOverridePivotTypeInfo(type);

            // PI and PI_EXTERNAL cameras get the PI setting, and PO and PO_EXTERNAL cameras get
            // the PO setting. Both branches pass the same OverrideCameraBehaviour and use the
            // pivot's GameObject as the target.
            if(logicCamera.Setting.CameraType == LOGIC_CAMERAS.PI || logicCamera.Setting.CameraType == LOGIC_CAMERAS.PI_EXTERNAL)
            {
                if(overridePivotType != null)
                {
                    Debug.Log(string.Format("Apply using [{0}] in pivot [{1}-{2}] in PI", overridePivotType.OverridePICameraSetting, pivot.Id, type));
                    _cameraSystem.ApplyUsing(logicCamera, pivot, overridePivotType.OverrideCameraBehaviour, pivot.gameObject, overridePivotType.OverridePICameraSetting);
                }
            }

            if(logicCamera.Setting.CameraType == LOGIC_CAMERAS.PO || logicCamera.Setting.CameraType == LOGIC_CAMERAS.PO_EXTERNAL)
            {
                if(overridePivotType != null)
                {
                    Debug.Log(string.Format("Apply using [{0}] in pivot [{1}-{2}] in PO", overridePivotType.OverridePOCameraSetting, pivot.Id, type));
                    _cameraSystem.ApplyUsing(logicCamera, pivot, overridePivotType.OverrideCameraBehaviour, pivot.gameObject, overridePivotType.OverridePOCameraSetting);
                }
            }
        }

        /// <summary>
        /// Returns the first entry whose pivotType equals ptype, or null if none matches.
        /// </summary>
        private OverridePivotInPIType GetOverridePivotTypeInfo(PIVOT_TYPE ptype)
        {
            for (int i = 0; i < Pivots.Count; i++)
            {
                if (Pivots[i].pivotType == ptype)
                {
                    return Pivots[i];
                }
            }

            return null;
        }

        /// <summary>
        /// Detaches the pivot-changed handler so the service stops calling into this component
        /// after it is destroyed.
        /// </summary>
        private void OnDestroy()
        {
            if(_pipoCameraService != null)
            {
                _pipoCameraService.OnCameraPivotChanged -= HandleOnCameraPivotChanged;
            }
        }
    }
}
