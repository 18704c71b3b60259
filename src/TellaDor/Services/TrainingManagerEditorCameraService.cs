/*
 * Provides the editor's logic camera. InitializeInScene builds it through the injected factory
 * from the stored setting and the configuration, caches its PlayMaker FSM, fly, ortho and Camera
 * components, marks the service ready and raises OnServiceReady. Start, layer toggling, vegetation
 * registration and repositioning all work on these cached objects, so they need InitializeInScene
 * to have run first. OnExerciseEndInScene clears only the ready flag.
 */
using TellaDor.Configuration;
using TellaDor.Logger;
using TellaDor.Services.AWSCamera;
using System;
using UnityEngine;
using Zenject;
using Object = UnityEngine.Object;

namespace TellaDor.Services
{
    public class TrainingManagerEditorCameraService : IAWSCameraService, ISceneService, IService, ITmEditorCameraService, IDisposable
    {
        // events
        public event ServiceReady OnServiceReady;
        public event ServiceInitializationFailed OnServiceFailed
        {
            add
            {
                // not implemented
            }

            remove
            {
                // not implemented
            }
        }

        public event CameraPivotChanged OnCameraPivotChanged
        {
            add
            {
                // not implemented
            }

            remove
            {
                // not implemented
            }
        }

        public event LogicCameraCreated OnCameraCreated
        {
            add
            {
                // not implemented
            }

            remove
            {
                // not implemented
            }
        }

        public event CeilingChanged OnCeilingChanged
        {
            add
            {
                // not implemented
            }

            remove
            {
                // not implemented
            }
        }

        // params used to create instance of ILogicCamera
        [Inject]
        private IFactory<LogicCameraSetting, CamParams, ILogicCamera> logicCameraFactory;

        [Inject]
        private IConfiguration configuration;

        [Inject]
        IVegetationService vegetationService;

        // service status
        public string ServiceName => this.GetType().ToString();

        /// <summary>
        /// True from InitializeInScene until OnExerciseEndInScene.
        /// </summary>
        public bool IsServiceReady { get; private set; }

        // Scene parameters
        private LogicCameraSetting _cameraSetting;

        //privates
        private TmCameraModes _cameraMode;
        private FlyCamera _flyCamera;
        private OrthoCamera _orthoCamera;
        private Camera _cam;
        /// <summary>
        /// Starts true, so the first ToggleVegetation call removes the camera from the vegetation
        /// service.
        /// </summary>
        private bool isCameraAdded = true;
        private PlayMakerFSM _camFsm;

        /// <summary>
        /// returns the Transform object of the main camera
        /// </summary>
        public Transform MainCamera => _mainCamera == null ? null : _mainCamera.transform;

        /// <summary>
        /// returns the SimpleLogicCamera object of the main camera
        /// </summary>
        public ILogicCamera MainLogicCamera => _mainCamera;

        /// <summary>
        /// Current pivot in which the camera is looking at, it can be null.
        /// </summary>
        public GameObject CurrentPivot { get; private set; }

        /// <summary>
        /// Current logic camera.
        /// </summary>
        private SimpleLogicCamera _mainCamera;

        public TrainingManagerEditorCameraService() :
            base()
        {
        }

        public Camera GetCamera()
        {
            return _cam;
        }

        #region ISceneService implementation

        /// <summary>
        /// The factory result is cast to SimpleLogicCamera, so any other ILogicCamera makes the
        /// cast throw InvalidCastException. Components are read from the camera's own GameObject,
        /// not its children.
        /// </summary>
        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            _mainCamera = (SimpleLogicCamera)logicCameraFactory.Create(_cameraSetting, new CamParams(configuration, exerciseConfiguration));
            _camFsm = _mainCamera.GetComponent<PlayMakerFSM>();
            _flyCamera = _mainCamera.gameObject.GetComponent<FlyCamera>();
            _orthoCamera = _mainCamera.gameObject.GetComponent<OrthoCamera>();
            _cam = _mainCamera.gameObject.GetComponent<Camera>();
            // activamos el flag
            IsServiceReady = true;

            // sistema de eventos
            OnServiceReady?.Invoke(this);
        }

        /// <summary>
        /// Sends the "Start" event to the cached FSM, which exists only after InitializeInScene.
        /// </summary>
        public void Start()
        {
            _camFsm.SendEvent("Start");
        }
        public void FinalizeInScene()
        {

        }

        /// <summary>
        /// The camera and its cached components are left in place; only the ready flag drops.
        /// </summary>
        public void OnExerciseEndInScene()
        {
            IsServiceReady = false;
        }
        #endregion

        public Pivot NextPivot(PIVOT_TYPE pType)
        {
            return null;
        }

        public void ChangeBehaviour(CAMERA_BEHAVIOUR behaviour, GameObject target, Pivot pivot)
        {

        }

        public void ChangeBehaviour(ICameraBehaviourData behaviourData, GameObject target, Pivot pivot)
        {

        }

        /// <summary>
        /// enables/disables Free Map 2D camera
        /// </summary>
        /// <param name="enable"></param>
        public void EnableCameras(bool enable)
        {
        }

        /// <summary>
        /// enables/disables passenger selector camera
        /// </summary>
        /// <param name="enable">If true the camera will be activated else it will be deactivated</param>
        public void EnablePassengerCamera(bool enable)
        {
        }

        /// <summary>
        /// enables/disables Free Map 2D camera
        /// </summary>
        /// <param name="enable"></param>
        public void EnableCamerasWithLayer(bool enable, string layer)
        {
        }

        public void Dispose()
        {

        }

        /// <summary>
        /// Only stores the mode.
        /// </summary>
        public void ChangeCameraMode(TmCameraModes cameraMode)
        {
            _cameraMode = cameraMode;
        }
        

        /// <summary>
        /// XOR flips one bit of the culling mask, so a second call restores it. Layer 5 flips bit
        /// 32. An unknown name gives -1, and since C# masks the shift count, 1 &lt;&lt; -1 flips
        /// bit 31.
        /// </summary>
        public void ToggleCameraLayer(string layer)
        {
            if(ObjectUtil.IsNull(_cam))
                return;

            _cam.cullingMask ^= 1 << LayerMask.NameToLayer(layer);
         }

        /// <summary>
        /// Alternates between removing and adding the cached Camera, starting with removal.
        /// </summary>
        public void ToggleVegetation()
        {
            if(isCameraAdded)
            {
                vegetationService.RemoveCamera(_cam);
            }
            else
            {
                vegetationService.AddCamera(_cam);
            }
            isCameraAdded = !isCameraAdded;
        }
        #region Camera movement

        /// <summary>
        /// Moves the logic camera's transform, so it needs InitializeInScene to have created it.
        /// </summary>
        public void UpdateCameraPosition(Vector3 vector3)
        {
            _mainCamera.transform.position = vector3;
        }

        #endregion
        public void OnBreathalyerLevel(BreathalyzerLevel level)
        {

        }

        public void OnTirednessLevel(TirednessLevel level)
        {

        }

        public void OnNextBreathalyerLevel(bool nextLevel)
        {

        }

        public void OnNextTirednessLevel(bool nextLevel)
        {

        }
    }

}
