/*
 * Builds and steers the simulator's logic cameras for one exercise scene. ResolveDependencies only
 * stores injected references. InitializeInScene then builds the behaviour and setting lookup
 * tables, registers the pivot network message, subscribes the camera buttons, registers external
 * and vehicle pivots with the pivot handler, creates a passenger camera for buses and then the
 * driving camera, and signals readiness. Button handlers and the vehicle's spawn-completed event
 * later move the main camera between driving and external pivots through ChangeBehaviour,
 * ChangePivot and render-mode changes on the camera system. Each client announces the network ids
 * of its pivot objects, registers the pivots of objects announced by others, and answers with its
 * own. FinalizeInScene clears the tables, destroys the cameras and unsubscribes the buttons, while
 * Dispose removes the network handler.
 */
using TellaDor.Exceptions;
using TellaDor.Services.AWSCamera;
using TellaDor.Services.EnvironmentService;
using TellaDor.Services.Network.Messages;
using TellaDor.Services.ProductService;
using TellaDor.Services.SceneryService;
using TellaDor.Services.VR;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

namespace TellaDor.Services
{
    /// <summary>
    /// RequestConfiguration relies on an AWSCameraConfigurator found on this same GameObject,
    /// because ResolveDependencies fetches it with GetComponent instead of receiving it by
    /// injection.
    /// </summary>
    public class AWSCameraService : MonoService, IAWSCameraService
    {
        private const string logTag = "AWSCameraService";

        /// <summary>
        /// Backing delegate for the public OnCameraPivotChanged event. NotifyPivotChanged raises it
        /// after every ChangePivot, for the passenger camera as well as the main one.
        /// </summary>
        private event CameraPivotChanged _OnCameraPivotChanged;

        protected IInputService _inputService;
        protected TellaDor.Services.ProductService.IProductService _productService;
        protected VehicleFactory.IVehicleFactoryService _vehicleFactoryService;
        protected VehicleDynamics.IVehicleService _vehicleService;
        protected TellaDor.Configuration.IConfiguration _configuration;
        protected IAWSCameraSystem _cameraSystem;
        protected PivotHandler _pivotHandler;
        protected TellaDor.Services.EnvironmentService.IEnvironmentService _environmentService;
        protected TellaDor.Services.SceneryService.ISceneryService _sceneryService;
        protected TellaDor.Services.VR.IGlobalVRService _globalVrService;
        protected ISpecialScreenService _specialScreenService;
        protected IGlobalCameraService _globalCameraService;
        /// <summary>
        /// These arrays hold the injected defaults. InitializeSettingsAndBehaviours replaces either
        /// one with the vehicle's own list when that list is non-empty.
        /// </summary>
        protected LogicCameraSetting[] _drivingCameraSettings;
        protected AbstractCameraBehaviourData[] _cameraBehaviourData;

        private AWSCameraConfigurator _cameraConfigurator;

        protected LogicCamera mainCamera;
        /// <summary>
        /// Both tables are rebuilt by InitializeSettingsAndBehaviours and set to null by
        /// FinalizeInScene, so any lookup made between a finalize and the next initialize throws.
        /// </summary>
        protected Dictionary<CAMERA_BEHAVIOUR, AbstractCameraBehaviourData> behaviourByType;
        protected Dictionary<LOGIC_CAMERAS, LogicCameraSetting> settingsByType;
        protected CameraScenerySetting CameraSceneryScenerySetting;
        protected LogicCamerasConfigurableSetting LogicCamerasConfigurableSetting;
        protected LogicCamera passengerCamera;
        /// <summary>
        /// currentPassengerCamStatus tracks whether the passenger Camera components are actually
        /// enabled. passengerCamStatus holds the state last requested through
        /// EnablePassengerCamera, and SetDrivingBehaviour reapplies it after an external view has
        /// switched the cameras off.
        /// </summary>
        private bool currentPassengerCamStatus;
        private bool passengerCamStatus;
        /// <summary>
        /// Filled only by CreatePassengerCamera, which InitializeInScene calls for buses alone.
        /// </summary>
        private Camera[] passengerCameras;
        /// <summary>
        /// Injected under the id "passengerCamera". InitPassengerCamera makes it the target texture
        /// of every passenger Camera.
        /// </summary>
        private RenderTexture passengerCamTexture;

        public virtual event LogicCameraCreated OnCameraCreated;
        public virtual event CameraPivotChanged OnCameraPivotChanged
        {
            add{
                _OnCameraPivotChanged+=value;
            }
            remove{
                _OnCameraPivotChanged-=value;
            }
        }

        public override event ServiceReady OnServiceReady;
        public override event ServiceInitializationFailed OnServiceFailed;

        private GameObject _currentPivot;
        public GameObject CurrentPivot
        {
            get { return _currentPivot; }
            protected set { _currentPivot = value; }
        }

        public Transform MainCamera
        {
            // Returns null until CreateDrivingCamera has assigned mainCamera.
            get { return mainCamera == null ? null : mainCamera.transform; }
        }

        public ILogicCamera MainLogicCamera
        {
            get { return mainCamera; }
        }

        /// <summary>
        /// Decided once in CreateDrivingCamera and reused by SetDrivingBehaviour each time the
        /// driving view is restored.
        /// </summary>
        private CAMERA_BEHAVIOUR _defaultDrivingCameraBehaviour;
        private GameObject externalCameras;
        private INetworkMessageService _networkMessageService;
        /// <summary>
        /// Network ids already handled by ReceiveCameraPivots. Because that handler answers by
        /// sending this side's own pivots, skipping known ids is what ends the exchange.
        /// </summary>
        private Dictionary<NetworkInstanceId, GameObject> receivedCameras;
        /// <summary>
        /// Handle returned by the client handler registration. NetFinalize needs it to unregister.
        /// </summary>
        private NetworkMessageID receiveCamerasMessageID;

        /// <summary>
        /// Set by RegisterCameras once a received object has contributed at least one pivot.
        /// </summary>
        protected bool externalCamerasRegistered;

        /// <summary>
        /// Zenject calls this before InitializeInScene. It only stores references. The vehicle
        /// factory and vehicle service are optional here, but InitializeInScene and
        /// CreateExternalCameras dereference both, so they must be bound by the time the scene
        /// initializes.
        /// </summary>
        [Zenject.Inject]
        public virtual void ResolveDependencies(
            IInputService inputService,
            TellaDor.Services.ProductService.IProductService productService,
            [Zenject.InjectOptional] VehicleFactory.IVehicleFactoryService vehicleFactoryService,
            [Zenject.InjectOptional] VehicleDynamics.IVehicleService vehicleService,
            TellaDor.Configuration.IConfiguration configuration,
            IAWSCameraSystem cameraSystem,
            PivotHandler pivotHandler,
            TellaDor.Services.EnvironmentService.IEnvironmentService environmentService,
            LogicCameraSetting[] drivingCameraSettings,
            AbstractCameraBehaviourData[] cameraBehaviourData,
            INetworkMessageService networkMessageService,
            TellaDor.Services.SceneryService.ISceneryService sceneryService,
            TellaDor.Services.VR.IGlobalVRService globalVrService,
            [Zenject.Inject(Id = "passengerCamera")] RenderTexture passengerCamera,
            [Zenject.Inject] ISpecialScreenService specialScreenService,
            IGlobalCameraService globalCameraService)
        {
            _inputService = inputService;
            _productService = productService;
            _vehicleFactoryService = vehicleFactoryService;
            _vehicleService = vehicleService;
            _configuration = configuration;
            _cameraSystem = cameraSystem;
            _pivotHandler = pivotHandler;
            _environmentService = environmentService;
            // Taken from the same GameObject rather than from the container.
            _cameraConfigurator = GetComponent<AWSCameraConfigurator>();
            _networkMessageService = networkMessageService;
            _sceneryService = sceneryService;
            _globalVrService = globalVrService;

            _drivingCameraSettings = drivingCameraSettings;
            _cameraBehaviourData = cameraBehaviourData;
            passengerCamTexture = passengerCamera;
            _specialScreenService = specialScreenService;
            _globalCameraService = globalCameraService;
        }

        /// <summary>
        /// Vehicle static info takes precedence over the injected arrays, but an empty list leaves
        /// the injected array in place. The two tables are then built from whichever arrays won.
        /// </summary>
        protected virtual void InitializeSettingsAndBehaviours()
        {
            if (ObjectUtil.IsNotNull(_vehicleService.StaticInfo.CameraSettings))
            {
                if (_vehicleService.StaticInfo.CameraSettings.CameraSettings.Count > 0)
                {
                    _drivingCameraSettings = _vehicleService.StaticInfo.CameraSettings.CameraSettings.ToArray();
                }

                if (_vehicleService.StaticInfo.CameraSettings.BehaviourData.Count > 0)
                {
                    _cameraBehaviourData = _vehicleService.StaticInfo.CameraSettings.BehaviourData.ToArray();
                }
            }

            behaviourByType = new Dictionary<CAMERA_BEHAVIOUR, AbstractCameraBehaviourData>(_cameraBehaviourData.Length);

            if (_vehicleService != null &&
                _vehicleService.StaticInfo != null &&
                ObjectUtil.IsNotNull(_vehicleService.StaticInfo.CameraSettings))
            {
                if (_vehicleService.StaticInfo.CameraSettings.CameraSettings.Count > 0)
                {
                    _drivingCameraSettings = _vehicleService.StaticInfo.CameraSettings.CameraSettings.ToArray();
                }

                if (_vehicleService.StaticInfo.CameraSettings.BehaviourData.Count > 0)
                {
                    _cameraBehaviourData = _vehicleService.StaticInfo.CameraSettings.BehaviourData.ToArray();
                }
            }

            // Keyed by each entry's Behaviour. If two entries share a type, the later one in the
            // array replaces the earlier one.
            behaviourByType = new Dictionary<CAMERA_BEHAVIOUR, AbstractCameraBehaviourData>(_cameraBehaviourData.Length);
            for (int i = 0; i < _cameraBehaviourData.Length; i++)
            {
                AbstractCameraBehaviourData data = _cameraBehaviourData[i];
                behaviourByType[data.Behaviour] = data;
            }

            // Keyed by CameraType. InitializeInScene later overwrites the MAIN, EXTERNAL, VR and
            // OTHER slots with any setting the configuration supplies.
            settingsByType = new Dictionary<LOGIC_CAMERAS, LogicCameraSetting>(_drivingCameraSettings.Length);
            for (int i = 0; i < _drivingCameraSettings.Length; i++)
            {
                LogicCameraSetting setting = _drivingCameraSettings[i];
                settingsByType[setting.CameraType] = setting;
            }
        }

        /// <summary>
        /// Relays the main camera's perception-controller ceiling event to this service's own
        /// OnCeilingChanged subscribers. CreateDrivingCamera hooks it up.
        /// </summary>
        private void PerceptionController_OnCeilingChanged(bool value)
        {
            OnCeilingChanged?.Invoke(value);
        }

        public event CeilingChanged OnCeilingChanged;

        public virtual void EnableCameras(bool enable)
        {
        }

        /// <summary>
        /// The request is recorded first so SetDrivingBehaviour can restore it later.
        /// EnableLogicCamera does nothing when the cameras are already in the requested state.
        /// </summary>
        public void EnablePassengerCamera(bool enable)
        {
            passengerCamStatus = enable;
            EnableLogicCamera(passengerCameras, enable);
        }

        public virtual void EnableCamerasWithLayer(bool enable, string layer)
        {
            mainCamera.EnableInstancedCamerasWithLayer(enable, layer);
        }

        /// <summary>
        /// The order of these steps matters. The tables must exist before the configuration
        /// overrides and camera creation read settingsByType. The network handler is registered
        /// before CreateExternalCameras sends this vehicle's pivot ids. CreateExternalCameras
        /// registers the pivots that NextPivot later hands to the new cameras. If CheckInstance
        /// reports a second instance, the failure event fires and nothing is initialized.
        /// </summary>
        public virtual void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            if (CheckInstance())
            {
                if (ObjectUtil.IsNotNull(OnServiceFailed))
                {
                    OnServiceFailed(this,
                        (int)SMKErrorCategory.Core,
                        (int)SubServices.Initialization,
                        string.Format("Service {0} has been instanced twice", ServiceName));
                }
                return;
            }

            // Both settings are read from configuration. The code below reads
            // LogicCamerasConfigurableSetting's properties without a null check, so that setting
            // is expected to exist.
            CameraSceneryScenerySetting = _configuration.GetSetting<CameraScenerySetting>();
            LogicCamerasConfigurableSetting = _configuration.GetSetting<LogicCamerasConfigurableSetting>();

            InitializeSettingsAndBehaviours();
            NetInitialize();
            SubscribeInputs();
            CreateExternalCameras();

            // Each non-null configured setting replaces the table entry for its slot, whatever the
            // vehicle data or injected array put there. The passenger setting goes into the OTHER
            // slot.
            if (LogicCamerasConfigurableSetting.SimulationCameraSetting != null)
            {
                Debug.Log(string.Format("{0} Overriding Simulation Camera Setting [{1}]", logTag, LogicCamerasConfigurableSetting.SimulationCameraSetting));
                settingsByType[LOGIC_CAMERAS.MAIN] = LogicCamerasConfigurableSetting.SimulationCameraSetting;
            }

            if (LogicCamerasConfigurableSetting.SimulationExternalCameraSetting != null)
            {
                Debug.Log(string.Format("{0} Overriding Simulation External Camera Setting [{1}]", logTag,
                    LogicCamerasConfigurableSetting.SimulationExternalCameraSetting));
                settingsByType[LOGIC_CAMERAS.EXTERNAL] =
                    LogicCamerasConfigurableSetting.SimulationExternalCameraSetting;
            }

            if (LogicCamerasConfigurableSetting.VRCameraSetting != null)
            {
                Debug.Log(string.Format("{0} Overriding Simulation VRCamera Setting [{1}]", logTag,
                    LogicCamerasConfigurableSetting.VRCameraSetting));
                settingsByType[LOGIC_CAMERAS.VR] = LogicCamerasConfigurableSetting.VRCameraSetting;
            }

            if (LogicCamerasConfigurableSetting.PassengerCameraSetting != null)
            {
                Debug.Log(string.Format("{0} Overriding Simulation Passenger Camera Setting [{1}]", logTag,
                    LogicCamerasConfigurableSetting.PassengerCameraSetting));
                settingsByType[LOGIC_CAMERAS.OTHER] = LogicCamerasConfigurableSetting.PassengerCameraSetting;
            }

            // Only buses get a passenger camera. It is created with a default CamParams and reads
            // the OTHER slot, so a bus with no OTHER setting from any source throws
            // KeyNotFoundException here.
            if(_vehicleService.StaticInfo.IsBus())
            {
                CreatePassengerCamera(settingsByType[LOGIC_CAMERAS.OTHER], new CamParams());
            }

            CamParams camParams =
                new CamParams(_configuration, exerciseConfiguration);
            // Uses the VR slot when VR is active and MAIN otherwise. Because this runs after the
            // passenger camera, CurrentPivot ends up on the driving pivot.
            CreateDrivingCamera(settingsByType[_globalVrService.IsVR() ? LOGIC_CAMERAS.VR : LOGIC_CAMERAS.MAIN],
                camParams);

            // Each completed spawn puts the main camera back on the first driving pivot with the
            // default driving behaviour.
            _vehicleService.OnCompletedSpawn += HandleOnCompletedSpawn;

            // The ready flag and OnServiceReady come only after both cameras exist.
            // OnCameraCreated fires last.
            IsServiceReady = true;

            if (ObjectUtil.IsNotNull(OnServiceReady))
            {
                OnServiceReady(this);
            }

            OnCameraCreated?.Invoke();
        }

        private void HandleOnCompletedSpawn()
        {
            SetDrivingBehaviour();
        }

        /// <summary>
        /// The behaviour is chosen in three steps. It starts as SIM_DRIVER, an OverrideBehaviour on
        /// the driving pivot can replace it, and VR replaces both. For example, with VR active the
        /// result is VR whatever the pivot's override says. The behaviour is applied before the
        /// pivot change. If NextPivot finds no driving pivot it returns null, and pivot.gameObject
        /// below throws.
        /// </summary>
        public void CreateDrivingCamera(LogicCameraSetting setting, CamParams camParams)
        {
            Debug.Log(string.Format("{0} Creating Driving Camera with setting {1}", logTag, setting));
            mainCamera = (LogicCamera)_cameraSystem.CreateCamera(setting, camParams);

            Pivot pivot = NextPivot(PIVOT_TYPE.DRIVING);
            _defaultDrivingCameraBehaviour = CAMERA_BEHAVIOUR.SIM_DRIVER;

            OverrideBehaviour overrideBehaviour = pivot.gameObject.GetComponent<OverrideBehaviour>();

            if (overrideBehaviour != null)
            {
                _defaultDrivingCameraBehaviour =
                    overrideBehaviour.GetOverrideBehaviourType(PIVOT_TYPE.DRIVING).OverrideCameraBehaviour;
            }

            _defaultDrivingCameraBehaviour =
                _globalVrService.IsVR() ? CAMERA_BEHAVIOUR.VR : _defaultDrivingCameraBehaviour;
            ChangeBehaviour(_defaultDrivingCameraBehaviour, _vehicleService.MainVehicle.Model3D, pivot);
            ChangePivot(pivot, PIVOT_TYPE.DRIVING);

            // From here the main camera's ceiling changes reach OnCeilingChanged subscribers.
            mainCamera.PerceptionController.OnCeilingChanged += PerceptionController_OnCeilingChanged;
        }

        /// <summary>
        /// The passenger camera uses PARENT behaviour with the cinematic pivot's own GameObject as
        /// its target. Its child Camera components are collected after the camera is placed, then
        /// redirected into the render texture and switched off.
        /// </summary>
        public void CreatePassengerCamera(LogicCameraSetting setting, CamParams camParams)
        {
            Debug.Log(string.Format("{0} Creating Passenger Camera with setting {1}", logTag, setting));
            passengerCamera = (LogicCamera)_cameraSystem.CreateCamera(setting, camParams);

            CAMERA_BEHAVIOUR behaviour = CAMERA_BEHAVIOUR.PARENT;

            Pivot pivot = NextPivot(PIVOT_TYPE.CINEMATIC);
            ChangeBehaviour(passengerCamera, behaviour, pivot.gameObject, pivot);
            ChangePivot(passengerCamera, pivot, PIVOT_TYPE.CINEMATIC);

            passengerCameras = passengerCamera.GetComponentsInChildren<Camera>();

            InitPassengerCamera();
        }

        /// <summary>
        /// Setting the status to false matches the now-disabled cameras, so the first
        /// EnablePassengerCamera(true) is not skipped as a no-op.
        /// </summary>
        private void InitPassengerCamera()
        {
            for (int i = 0; i < passengerCameras.Length; i++)
            {
                passengerCameras[i].targetTexture = passengerCamTexture;
                passengerCameras[i].enabled = false;
            }

            currentPassengerCamStatus = false;
        }

        /// <summary>
        /// SetDrivingBehaviour calls this, so returning to the driving view always asks the handler
        /// for its first local driving pivot instead of the next one.
        /// </summary>
        public Pivot FirstPivot(PIVOT_TYPE pType)
        {
            return this._pivotHandler.FirstPivot(PIVOT_SOURCE.LOCAL, pType);
        }

        /// <summary>
        /// Asks the handler for local pivots of the given type for PI_CAMERA and returns the first
        /// list entry. When that entry is null an error is logged and null is returned. The list
        /// must hold at least one slot, or indexing it throws.
        /// </summary>
        public Pivot NextPivot(PIVOT_TYPE pType)
        {
            List<Pivot> pivots;
            this._pivotHandler.NextPivot(PIVOT_SOURCE.LOCAL, pType, APPLY_ON_CAMERA.PI_CAMERA, out pivots);

            if (pivots[0] != null)
            {
                Debug.Log(String.Format("{0} Next Pivot [{1}]", logTag, pType));
            }
            else
            {
                Debug.LogError(String.Format("{0} There isn't pivot with type [{1}]", logTag, pType));
            }

            return pivots[0];
        }
       
        /// <summary>
        /// Convenience overload that always targets the main camera.
        /// </summary>
        protected void ChangePivot(Pivot pivot, PIVOT_TYPE pType)
        {
            ChangePivot(mainCamera, pivot, pType);
        }
        /// <summary>
        /// CurrentPivot is updated for whichever camera is passed in, so a passenger-camera change
        /// also moves it.
        /// </summary>
        protected void ChangePivot(ILogicCamera camera, Pivot pivot, PIVOT_TYPE pType)
        {
            CurrentPivot = pivot.gameObject;
            _cameraSystem.ChangePivot(camera, pivot, pType);
            NotifyPivotChanged(camera, pivot, pType);
        }

        /// <summary>
        /// Raising the event with no subscribers is skipped rather than throwing.
        /// </summary>
        protected void
            NotifyPivotChanged(ILogicCamera logicCamera, Pivot pivot, PIVOT_TYPE pType)
        {
            if (_OnCameraPivotChanged is null)
            {
                return;
            }

            _OnCameraPivotChanged(logicCamera, pivot, pType);
        }

        /// <summary>
        /// The data object comes from behaviourByType and is shared. The target and pivot written
        /// here stay on it and are seen by every later use of the same behaviour, including on
        /// other cameras. A behaviour missing from the table throws SMKException.
        /// </summary>
        public void ChangeBehaviour(CAMERA_BEHAVIOUR behaviour, GameObject target, Pivot pivot)
        {
            AbstractCameraBehaviourData data;

            if (behaviourByType.TryGetValue(behaviour, out data))
            {
                data.Target = target;
                data.Pivot = pivot;
                _cameraSystem.ChangeBehaviour(mainCamera, data);
            }
            else
            {
                throw new SMKException(SMKErrorCategory.Services,
                    (int) SubServices.Exercise, "Behaviour of type [" + behaviour + "] not found");
            }
        }

        /// <summary>
        /// Same lookup as the main-camera overload but applied to the given camera.
        /// CreatePassengerCamera and SetDrivingBehaviour use it.
        /// </summary>
        public void ChangeBehaviour(LogicCamera cam, CAMERA_BEHAVIOUR behaviour, GameObject target, Pivot pivot)
        {
            AbstractCameraBehaviourData data;

            if (behaviourByType.TryGetValue(behaviour, out data))
            {
                data.Target = target;
                data.Pivot = pivot;
                _cameraSystem.ChangeBehaviour(cam, data);
            }
            else
            {
                throw new SMKException(SMKErrorCategory.Services,
                    (int) SubServices.Exercise, string.Format("Behaviour of type [{0}] not found", behaviour));
            }
        }

        /// <summary>
        /// Applies the caller's data directly to the main camera. There is no table lookup, so an
        /// unknown behaviour type cannot throw here.
        /// </summary>
        public void ChangeBehaviour(ICameraBehaviourData behaviourData, GameObject target, Pivot pivot)
        {
            Debug.Log(string.Format("{0} Change to custom behaviour data. Behaviour [{1}]", logTag, behaviourData));
            behaviourData.Target = target;
            behaviourData.Pivot = pivot;

            _cameraSystem.ChangeBehaviour(mainCamera, behaviourData);
        }

        /// <summary>
        /// The vehicle's own pivots are collected before the external pivot object is attached
        /// under the vehicle. Otherwise the external pivots would also show up in vehiclePivots and
        /// be registered twice. Any exception raises OnServiceFailed and is logged, and
        /// InitializeInScene carries on afterwards.
        /// </summary>
        protected virtual void CreateExternalCameras()
        {
            try
            {
                Pivot[] vehiclePivots =
                    _vehicleService.MainVehicle.Model3D.GetComponentsInChildren<Pivot>();

                externalCameras = _vehicleFactoryService.UserVehicleFactory.IntantiateExternalCameraPivots();
                _vehicleService.MainVehicle.AddChild(externalCameras.transform);

                AddPivots(externalCameras);
                AddPivots(vehiclePivots);

                // Announces both objects' network ids so other clients can register these pivots.
                // Both objects need a NetworkIdentity for SendCameras to work.
                SendCameras(externalCameras.gameObject);
                SendCameras(_vehicleService.MainVehicle.Model3D);
            }
            catch (Exception)
            {
                if (ObjectUtil.IsNotNull(OnServiceFailed))
                {
                    OnServiceFailed(this,
                        (int)SMKErrorCategory.Services,
                        (int)SubServices.Camera, "Create ExternalCameras failed");
                }

                Debug.LogError("AWSCameraService Create ExternalCameras failed");
            }
        }

        protected virtual void AddPivots(GameObject extCameras)
        {
            Pivot[] vehiclePivots = extCameras.GetComponentsInChildren<Pivot>();

            AddPivots(vehiclePivots);
        }

        /// <summary>
        /// Local pivots are added with the flag false. RegisterCameras passes the negated authority
        /// state instead.
        /// </summary>
        private void AddPivots(Pivot[] pivots)
        {
            for (int i = 0; i < pivots.Length; i++)
            {
                _pivotHandler.AddPivot(pivots[i], false);
            }
        }

        private void OnDriving(InputEventData obj)
        {
            SetDrivingBehaviour();
        }

        /// <summary>
        /// Resets the main camera to the first driving pivot with the stored default behaviour,
        /// then restores the requested passenger-camera state that an external view may have
        /// switched off.
        /// </summary>
        private void SetDrivingBehaviour()
        {
            Pivot pivot = FirstPivot(PIVOT_TYPE.DRIVING);
            ChangeBehaviour(mainCamera, _defaultDrivingCameraBehaviour, _vehicleService.MainVehicle.Model3D, pivot);
            ChangePivot(pivot, PIVOT_TYPE.DRIVING);
            _cameraSystem.ChangeRenderMode(mainCamera, settingsByType[LOGIC_CAMERAS.MAIN]);
            EnableLogicCamera(passengerCameras, passengerCamStatus);

            // This last render-mode call decides the mode the camera keeps: the VR slot when VR is
            // active, MAIN otherwise.
            _cameraSystem.ChangeRenderMode(mainCamera,
                _globalVrService.IsVR() ? settingsByType[LOGIC_CAMERAS.VR] : settingsByType[LOGIC_CAMERAS.MAIN]);
        }

        /// <summary>
        /// Each press asks the handler for the next external pivot.
        /// </summary>
        private void OnExternal(InputEventData obj)
        {
            Pivot nextPivot = NextPivot(PIVOT_TYPE.EXTERNAL);
            SetPivotAndBehaviour(nextPivot);
        }

        private void OnTraffic(InputEventData obj)
        {
            Debug.Log("AWSCameraService He pulsado OnTraffic");
        }

        private void OnScene(InputEventData obj)
        {
            Debug.Log("AWSCameraService He pulsado OnScene");
        }

        private void OnCinematic(InputEventData obj)
        {
            Debug.Log("AWSCameraService He pulsado OnCinematic");
        }

        /// <summary>
        /// Throws if no AWSCameraConfigurator was found on this GameObject.
        /// </summary>
        private void RequestConfiguration(InputEventData inputEventData)
        {
            _cameraConfigurator.Activate();
        }

        /// <summary>
        /// GLASSES_CHANGE_CAM_1 to _8 map to external pivot positions 0 to 7. If one subscription
        /// throws, those made before it stay in place and the failure is reported through
        /// OnServiceFailed.
        /// </summary>
        protected void SubscribeInputs()
        {
            try
            {
                _inputService.SubscribeButtonPressed(OnDriving, ButtonCode.CAM_BTN_DRIVING);
                _inputService.SubscribeButtonPressed(OnExternal, ButtonCode.CAM_BTN_EXTERNAL);
                _inputService.SubscribeButtonPressed(OnTraffic, ButtonCode.CAM_BTN_TRAFFIC);
                _inputService.SubscribeButtonPressed(OnScene, ButtonCode.CAM_BTN_ENVIRONMENT);
                _inputService.SubscribeButtonPressed(OnCinematic, ButtonCode.CAM_BTN_CINEMATIC);

                _inputService.SubscribeButtonPressed(RequestConfiguration, ButtonCode.OPEN_CAMERA_CONFIG);

                _inputService.SubscribeButtonPressed(OnChangeExternalCamera1, ButtonCode.GLASSES_CHANGE_CAM_1);
                _inputService.SubscribeButtonPressed(OnChangeExternalCamera2, ButtonCode.GLASSES_CHANGE_CAM_2);
                _inputService.SubscribeButtonPressed(OnChangeExternalCamera3, ButtonCode.GLASSES_CHANGE_CAM_3);
                _inputService.SubscribeButtonPressed(OnChangeExternalCamera4, ButtonCode.GLASSES_CHANGE_CAM_4);
                _inputService.SubscribeButtonPressed(OnChangeExternalCamera5, ButtonCode.GLASSES_CHANGE_CAM_5);
                _inputService.SubscribeButtonPressed(OnChangeExternalCamera6, ButtonCode.GLASSES_CHANGE_CAM_6);
                _inputService.SubscribeButtonPressed(OnChangeExternalCamera7, ButtonCode.GLASSES_CHANGE_CAM_7);
                _inputService.SubscribeButtonPressed(OnChangeExternalCamera8, ButtonCode.GLASSES_CHANGE_CAM_8);
                
                Debug.Log("AWSCameraService CameraInputs subscribed");
            }
            catch (System.Exception)
            {
                if (ObjectUtil.IsNotNull(OnServiceFailed))
                {
                    OnServiceFailed(this,
                        (int) SMKErrorCategory.Services,
                        (int) SubServices.Initialization, "Failed subscription to cameras of InputService");
                }

                Debug.LogError("AWSCameraService Failed subscription to cameras of InputService");
            }
        }

        /// <summary>
        /// Mirrors SubscribeInputs with the same handler and button pairs. There is no try/catch,
        /// so a failure propagates to FinalizeInScene.
        /// </summary>
        protected void UnSubscribeInputs()
        {
            _inputService.UnsubscribeButtonPressed(OnDriving, ButtonCode.CAM_BTN_DRIVING);
            _inputService.UnsubscribeButtonPressed(OnExternal, ButtonCode.CAM_BTN_EXTERNAL);
            _inputService.UnsubscribeButtonPressed(OnTraffic, ButtonCode.CAM_BTN_TRAFFIC);
            _inputService.UnsubscribeButtonPressed(OnScene, ButtonCode.CAM_BTN_ENVIRONMENT);
            _inputService.UnsubscribeButtonPressed(OnCinematic, ButtonCode.CAM_BTN_CINEMATIC);
            _inputService.UnsubscribeButtonPressed(RequestConfiguration, ButtonCode.OPEN_CAMERA_CONFIG);
            
            _inputService.UnsubscribeButtonPressed(OnChangeExternalCamera1, ButtonCode.GLASSES_CHANGE_CAM_1);
            _inputService.UnsubscribeButtonPressed(OnChangeExternalCamera2, ButtonCode.GLASSES_CHANGE_CAM_2);
            _inputService.UnsubscribeButtonPressed(OnChangeExternalCamera3, ButtonCode.GLASSES_CHANGE_CAM_3);
            _inputService.UnsubscribeButtonPressed(OnChangeExternalCamera4, ButtonCode.GLASSES_CHANGE_CAM_4);
            _inputService.UnsubscribeButtonPressed(OnChangeExternalCamera5, ButtonCode.GLASSES_CHANGE_CAM_5);
            _inputService.UnsubscribeButtonPressed(OnChangeExternalCamera6, ButtonCode.GLASSES_CHANGE_CAM_6);
            _inputService.UnsubscribeButtonPressed(OnChangeExternalCamera7, ButtonCode.GLASSES_CHANGE_CAM_7);
            _inputService.UnsubscribeButtonPressed(OnChangeExternalCamera8, ButtonCode.GLASSES_CHANGE_CAM_8);
        }

        /// <summary>
        /// Covers only the network cleanup. Errors are logged, not rethrown.
        /// </summary>
        public virtual void Dispose()
        {
            try
            {
                NetFinalize();
                Debug.Log("AWSCameraService Camera Service Disposed");
            }
            catch (System.Exception e)
            {
                Debug.LogError("AWSCameraService Failed disposing camera service. Exception[" + e.Message + "]");
            }     
        }

        /// <summary>
        /// Only clears the ready flag. The cameras and subscriptions remain until FinalizeInScene.
        /// </summary>
        public virtual void OnExerciseEndInScene()
        {
            IsServiceReady = false;
        }

        /// <summary>
        /// Once the tables are null, ChangeBehaviour, SetPivotAndBehaviour and SetDrivingBehaviour
        /// all throw until InitializeInScene rebuilds them. The input unsubscription comes last.
        /// </summary>
        public virtual void FinalizeInScene()
        {
            behaviourByType.Clear();
            settingsByType.Clear();
            behaviourByType = null;
            settingsByType = null;

            UnityEngine.Object.Destroy(mainCamera);
            UnityEngine.Object.Destroy(passengerCamera);
            
            _vehicleService.OnCompletedSpawn -= HandleOnCompletedSpawn;

            UnSubscribeInputs();
        }

        /// <summary>
        /// These four methods forward effect levels to the main logic camera, so they need
        /// CreateDrivingCamera to have run first. Before that, MainLogicCamera is null.
        /// </summary>
        public void OnBreathalyerLevel(BreathalyzerLevel level)
        {
            MainLogicCamera.ApplyBreathalyerLevel(level);
        }

        public void OnTirednessLevel(TirednessLevel level)
        {
            MainLogicCamera.ApplyTirednessLevel(level);
        }

        public void OnNextTirednessLevel(bool nextLevel)
        {
            MainLogicCamera.ApplyNextTirednessLevel(nextLevel);
        }

        public void OnNextBreathalyerLevel(bool nextLevel)
        {
            MainLogicCamera.ApplyNextBreathalyerLevel(nextLevel);
        }

        /// <summary>
        /// Button numbers 1 to 8 become zero-based pivot positions 0 to 7.
        /// </summary>
        private void OnChangeExternalCamera1(InputEventData obj)
        {
            ChangeExternalCamera(0);
        }

        private void OnChangeExternalCamera2(InputEventData obj)
        {
            ChangeExternalCamera(1);
        }

        private void OnChangeExternalCamera3(InputEventData obj)
        {
            ChangeExternalCamera(2);
        }

        private void OnChangeExternalCamera4(InputEventData obj)
        {
            ChangeExternalCamera(3);
        }

        private void OnChangeExternalCamera5(InputEventData obj)
        {
            ChangeExternalCamera(4);
        }

        private void OnChangeExternalCamera6(InputEventData obj)
        {
            ChangeExternalCamera(5);
        }

        private void OnChangeExternalCamera7(InputEventData obj)
        {
            ChangeExternalCamera(6);
        }

        private void OnChangeExternalCamera8(InputEventData obj)
        {
            ChangeExternalCamera(7);
        }

        /// <summary>
        /// Jumps straight to the local external pivot at a fixed position instead of stepping to
        /// the next one as OnExternal does.
        /// </summary>
        private void ChangeExternalCamera(int posCamera)
        {
            SetPivotAndBehaviour(_pivotHandler.GetPivotInPosition(posCamera, PIVOT_SOURCE.LOCAL, PIVOT_TYPE.EXTERNAL));
        }

        /// <summary>
        /// The early return compares against the single tracked passenger state, whichever array is
        /// passed in. On enable, the overlay size is one third of the screen height and one third
        /// of the width per logic screen. For a 5760 by 1080 multi-display setup, width is 1920 and
        /// height is 360, so ShowScreen receives 4800, 180, 1920, 360. Without multi-display and
        /// with 3 logic screens, width is 5760/3/3 = 640, giving 1600, 180, 640, 360. All divisions
        /// are integer divisions and truncate.
        /// </summary>
        private void EnableLogicCamera(Camera[] cams, bool enable)
        {
            if (currentPassengerCamStatus == enable)
                return;

            for (int i = 0; i < cams.Length; i++)
            {
                cams[i].enabled = enable;
            }

            currentPassengerCamStatus = enable;

            if (enable)
            {
                int screenWidth = _globalCameraService.IsMultiDisplay()
                    ? Screen.width / 3
                    : Screen.width / _globalCameraService.NumLogicScreens() / 3;
                int screenHeight = Screen.height / 3;

                _specialScreenService.ShowScreen(SpecialScreenID.PassengerCam,
                    screenWidth * 2 + screenWidth / 2, screenHeight / 2, 
                    screenWidth, screenHeight);
            }
            else
            {
                _specialScreenService.HideScreen(SpecialScreenID.PassengerCam);
            }
        }

        /// <summary>
        /// Without an OverrideBehaviour, the pivot gets PARENT behaviour with its own GameObject as
        /// target. With one, the pivot's external override type is looked up and its data cast to
        /// FollowTransformBehaviourData, which throws InvalidCastException for any other data type,
        /// and the vehicle model becomes the target. An override type missing from the table leaves
        /// the behaviour unchanged, but the pivot and render mode still change.
        /// </summary>
        private void SetPivotAndBehaviour(Pivot p)
        {
            CAMERA_BEHAVIOUR behaviour = CAMERA_BEHAVIOUR.PARENT;

            OverrideBehaviour overrideBehaviour = p.GetComponent<OverrideBehaviour>();

            if (overrideBehaviour != null)
            {
                behaviour = overrideBehaviour.GetOverrideBehaviourType(PIVOT_TYPE.EXTERNAL)
                    .OverrideCameraBehaviour;

                AbstractCameraBehaviourData data;
                if (behaviourByType.TryGetValue(behaviour, out data))
                {
                    FollowTransformBehaviourData followData = (FollowTransformBehaviourData) data;
                    followData.Pivot = p;
                    ChangeBehaviour(followData, _vehicleService.MainVehicle.Model3D, p);
                }
            }
            else
            {
                ChangeBehaviour(mainCamera, behaviour, p.gameObject, p);
            }

            ChangePivot(p, PIVOT_TYPE.EXTERNAL);
            _cameraSystem.ChangeRenderMode(mainCamera, settingsByType[LOGIC_CAMERAS.EXTERNAL]);

            // The passenger cameras are switched off without touching passengerCamStatus, so
            // SetDrivingBehaviour can bring them back.
            if (passengerCamera != null)
                EnableLogicCamera(passengerCameras, false);
        }

        /// <summary>
        /// A fresh set of seen ids is created on each initialize. The same message type is
        /// registered both for this client's handler and for server broadcast to the other clients.
        /// </summary>
        protected void NetInitialize()
        {
            receivedCameras = new Dictionary<NetworkInstanceId, GameObject>();

            receiveCamerasMessageID = _networkMessageService.RegisterClientMessageHandler<NetIdentityNetMessage>(NetMessageType.VEHICLE_CAMERA_PIVOTS, ReceiveCameraPivots);
            _networkMessageService.RegisterServerBroadcastOthers<NetIdentityNetMessage>(NetMessageType.VEHICLE_CAMERA_PIVOTS);
        }

        /// <summary>
        /// Clears the seen ids and unregisters the client handler using the id saved in
        /// NetInitialize.
        /// </summary>
        protected void NetFinalize()
        {
            if (ObjectUtil.IsNotNull(receivedCameras))
            {
                receivedCameras.Clear();
            }

            receivedCameras = null;

            _networkMessageService.UnRegisterClientMessageHandler(receiveCamerasMessageID);
        }

        /// <summary>
        /// The object must carry a NetworkIdentity. Otherwise GetComponent returns null and reading
        /// netId throws.
        /// </summary>
        protected void SendCameras(GameObject localPivots)
        {
            NetworkInstanceId id = localPivots.GetComponent<NetworkIdentity>().netId;

            Debug.Log(logTag + string.Format(" SendCameras [{0}] with id [{1}]", localPivots.name, id.Value));
            _networkMessageService.ClientSendMessageToServer(NetMessageType.VEHICLE_CAMERA_PIVOTS, new NetIdentityNetMessage(id));
        }

        /// <summary>
        /// The pivot exchange runs as follows. Client A sends its ids. B registers A's pivots and
        /// replies with its own. A registers B's pivots and replies again. B then finds A's ids
        /// already in receivedCameras and stops. Since each side sends two ids, a side replies once
        /// for each new id it receives. Ids with no local object are ignored and not recorded, so
        /// they are processed again if they arrive later.
        /// </summary>
        protected void ReceiveCameraPivots(Network.Messages.BaseNetMessage netMsg)
        {
            NetIdentityNetMessage message = netMsg as NetIdentityNetMessage;

            GameObject go = ClientScene.FindLocalObject(message.instanceId);

            Debug.Log(logTag + string.Format("ClientScene.FindLocalObject {0}", message.instanceId));

            if (ObjectUtil.IsNull(go) || receivedCameras.ContainsKey(message.instanceId))
            {
                return;
            }

            Debug.Log(logTag + string.Format("Saving camera pivots {0}", go));
            receivedCameras[message.instanceId] = go;

            RegisterCameras(go);
            SendCameras(externalCameras);
            SendCameras(_vehicleService.MainVehicle.Model3D);
        }

        /// <summary>
        /// Objects without a NetworkIdentity are skipped. Each pivot is added with the negation of
        /// hasAuthority, so pivots on objects this client has authority over get false, the same
        /// flag as local pivots.
        /// </summary>
        protected void RegisterCameras(GameObject go)
        {
            NetworkIdentity networkIdentity = go.GetComponent<NetworkIdentity>();

            if (networkIdentity != null)
            {
                Pivot[] pivotsInVehicle = go.GetComponentsInChildren<Pivot>();

                for (int i = 0; i < pivotsInVehicle.Length; i++)
                {
                    _pivotHandler.AddPivot(pivotsInVehicle[i], !networkIdentity.hasAuthority);
                }

                if (pivotsInVehicle.Length > 0)
                {
                    externalCamerasRegistered = true;
                }
            }
        }
    }
}
