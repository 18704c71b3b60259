/*
 * Builds and drives culling for trees and snow surfaces, keeping each tied to the cameras that
 * draw them. At injection it creates a GameObject holding both controllers, listens for the scene
 * plugin and camera pivot changes, and registers with the orchestrator. Once the scene plugin is
 * ready it initializes both controllers and waits for the logic cameras to exist. Every pivot
 * change then clears both systems, waits, and assigns cameras by culling layer. InitializeInScene
 * adds rearview cameras and, in instructor mode, the deformable-surface camera; FinalizeInExercise
 * undoes this. Live deformable surfaces reported by the snow controller are kept in a list and
 * passed on as events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TellaDor.Services;
using TellaDor.Services.EnvironmentService;
using TellaDor.Services.Orchestrator.Plugins;
using TellaDor.SimulatorModes;
using UnityEngine;
using VehicleDynamics;
using Zenject;
using Object = UnityEngine.Object;
using AWSCamera = TellaDor.Services.AWSCamera;

namespace Legacy.Culling
{
    /// <summary>
    /// Manager for the culling system.
    /// </summary>
    public class CullingManager : IInitializeInScene, IFinalizeInExercise
    {
        /// <summary>
        /// Hosts both culling controllers, so destroying it in FinalizeInExercise removes them too.
        /// </summary>
        private GameObject manager;
        private QP.TreeSystem.TreeSystemController treeSystem;
        private QP.DeformableSurfaceCulling.SnowSystemController snowSystem;

        private ICoroutineService coroutineService;
        private IScenesLoaderPlugin scenes;
        private IVehicleService vehicleService;
        private IOrchestrator orchestrator;
        private IBundleService bundleService;

        private IEnvironmentComponents _environmentComponents;
        private ISimulatorModes _simulatorModes;
        


        [InjectOptional] private ISceneReplayService replayService;
        [InjectOptional] private IAWSCameraService cameraService;
        [InjectOptional] private IAWSPIPOCameraService pipoCameraService;

        /// <summary>
        /// Cameras found under the most recent logic camera that finished grouping.
        /// </summary>
        private Camera[] _cameras;
        private Camera[] _rearviewsCameras;
        private Camera[] _additionalCameras;

        /// <summary>
        /// Surfaces in spawn order, filled only through the snow controller's spawn and destroy
        /// events.
        /// </summary>
        private List<DeformableSurface> selfSavedDeformableSurfaces = new List<DeformableSurface>();

        #region Events
        public event Action<DeformableSurface> OnDeformableSurfaceSpawn;
        public event Action<DeformableSurface> OnDeformableSurfaceDestroy;
        #endregion

        /// <summary>
        /// Zenject fills fields before it calls inject methods, so the optional camera services
        /// below already hold their final values, null if not bound.
        /// </summary>
        [Inject]
        private void Init(IOrchestrator orchestrator, IScenesLoaderPlugin scenes,
            ICoroutineService coroutineService, IVehicleService vehicleService, IBundleService bundleService, IEnvironmentComponents environmentComponents, ISimulatorModes simulatorModes)
        {
            this.bundleService = bundleService;
            this.orchestrator = orchestrator;
            this.scenes = scenes;
            this.coroutineService = coroutineService;
            this.vehicleService = vehicleService;
            _environmentComponents = environmentComponents;
            _simulatorModes = simulatorModes;
           

            //Creation of the culling system.
            manager = new GameObject("CullingManager");
            // Both controllers exist from here on, but they are initialized only in OnSceneLoaded,
            // after the scene plugin reports ready.
            treeSystem = manager.AddComponent<QP.TreeSystem.TreeSystemController>();
            snowSystem = manager.AddComponent<QP.DeformableSurfaceCulling.SnowSystemController>();

            scenes.OnPluginInitialized += OnSceneLoaded;


            //Subscription to camera events. These will set the initial culling groups.
            					
            if (ObjectUtil.IsNotNull(pipoCameraService))
            {				
                pipoCameraService.OnCameraPivotChanged += OnPivotChanged;
            } 
            
            // The PIPO service takes precedence: the main camera service's pivot event is used
            // only when no PIPO service is bound, so pivot changes come from one source.
            if (ObjectUtil.IsNull(pipoCameraService) && ObjectUtil.IsNotNull(cameraService))
            {
                cameraService.OnCameraPivotChanged += OnPivotChanged;
            }
    // Registers InitializeInScene and FinalizeInExercise with the orchestrator.
    SubscribeToFlow(this.orchestrator);
        }

        /// <summary>
        /// The spawn and destroy handlers are attached before snowSystem.Init runs, so surfaces
        /// created during Init still reach the list.
        /// </summary>
        private void OnSceneLoaded(IOrchestratorPlugin plugin)
        {
            //Scene events
            snowSystem.OnSpawn += AddDeformableSurface;
            snowSystem.OnDestroy += RemoveDeformableSurface;

            //Cull initialisation.
            treeSystem.Init();
            snowSystem.Init(bundleService);

            //One time after the scene is loaded.
            scenes.OnPluginInitialized -= OnSceneLoaded;

            //Offline forveculing, could have intereactions with the plugins setting the scene, so we are offline with it.
            coroutineService.StartCoroutine(this, WaitForCamerasToBeCreated());

        }

        /// <summary>
        /// Polls once per frame. When both services are bound it waits for MainLogicCamera and then
        /// PICamera, and only then calls ForceUpdate.
        /// </summary>
        private IEnumerator<float> WaitForCamerasToBeCreated()
        {
            if (ObjectUtil.IsNotNull(cameraService))
            {
                while (ObjectUtil.IsNull(cameraService.MainLogicCamera))
                {
                    yield return CoroutineUtils.WaitForTheNextFrame();
                }		
            }

            if (ObjectUtil.IsNotNull(pipoCameraService))
            {
                while (ObjectUtil.IsNull(pipoCameraService.PICamera))
                {
                    yield return CoroutineUtils.WaitForTheNextFrame();
                }
            }
            
            ForceUpdate();
        }

        /// <summary>
        /// Stops every coroutine this manager owns, including pending camera waits and grouping
        /// delays. It then asks for grouping of one logic camera: POLogicCamera when PIPO is bound,
        /// otherwise MainLogicCamera, with a null pivot and DRIVING type.
        /// </summary>
        private void ForceUpdate()
        {
            coroutineService.StopAllCoroutines(this);

            if (ObjectUtil.IsNull(pipoCameraService) && ObjectUtil.IsNotNull(cameraService))
            {
                OnPivotChanged(cameraService.MainLogicCamera, null, AWSCamera.PIVOT_TYPE.DRIVING);
            }

            if (ObjectUtil.IsNotNull(pipoCameraService))
            {
                OnPivotChanged(pipoCameraService.POLogicCamera, null, AWSCamera.PIVOT_TYPE.DRIVING);
            }

        }

        /// <summary>
        /// Only the logic camera is used. Each call starts its own grouping coroutine.
        /// </summary>
        private void OnPivotChanged(ILogicCamera logicCamera, AWSCamera.Pivot pivot, AWSCamera.PIVOT_TYPE type)
        {
            //Offline forceculling, because this could setting new forcefields.
            coroutineService.StartCoroutine(this, SetCullingGroups(logicCamera));
        }

        /// <summary>
        /// Both systems are cleared at once, so nothing is culled against the old cameras during
        /// the 1.25 s wait.
        /// </summary>
        private IEnumerator<float> SetCullingGroups(ILogicCamera logicCamera)
        {
            treeSystem.ClearSystem(true);
            snowSystem.ClearSystemPivotChanged();
            //we need to wait a bit for the new camera transform to update
            yield return CoroutineUtils.WaitForSeconds(1.25f);

            // A null camera or GameObject leaves the systems cleared and ends the coroutine.
            // Otherwise the cameras on the GameObject and its active children are registered, and
            // then every coroutine this manager owns is stopped, which also cancels other pending
            // grouping requests.
            if (logicCamera != null && (logicCamera.CameraGameObject != null))
            {
                _cameras = logicCamera.CameraGameObject.GetComponentsInChildren<Camera>();

                if (_cameras.Length != 0)
                {
                    SetCullingGroups(_cameras);
                }

                //Done setting the culling groups
                coroutineService.StopAllCoroutines(this);
            }

        }

        /// <summary>
        /// Two passes: cameras drawing G_Vegetation go to the tree system, then those drawing Water
        /// go to the snow system. A camera with both layers is registered in both.
        /// </summary>
        private void SetCullingGroups(Camera[] cameras)
        {
            foreach (var camera in cameras)
            {
                if (((LayerMask)camera.cullingMask).IsLayerInLayerMask(LayerMask.NameToLayer("G_Vegetation")))
                {
                    treeSystem.SetCullingGroupForCamera(camera);
                }
            }
            foreach (var camera in cameras)
            {
                if (((LayerMask)camera.cullingMask).IsLayerInLayerMask(LayerMask.NameToLayer("Water")))
                {
                    snowSystem.SetCullingGroupForCamera(camera);
                }
            }
        }

        /// <summary>
        /// Same layer rules as SetCullingGroups, but through the controllers' rearview
        /// registration.
        /// </summary>
        private void SetCullingGroupsRearviews(Camera[] cameras)
        {
            foreach (var camera in cameras)
            {
                if (((LayerMask)camera.cullingMask).IsLayerInLayerMask(LayerMask.NameToLayer("G_Vegetation")))
                {
                    treeSystem.SetCullingGroupForRearview(camera);
                }
            }
            foreach (var camera in cameras)
            {
                if (((LayerMask)camera.cullingMask).IsLayerInLayerMask(LayerMask.NameToLayer("Water")))
                {
                    snowSystem.SetCullingGroupForRearview(camera);
                }
            }

        }

        /// <summary>
        /// Has no layer filter, so every camera given here goes to the snow system.
        /// </summary>
        private void SetCullingGroupsAdditional(Camera[] cameras)
        {
            foreach (var camera in cameras)
            {
                snowSystem.SetCullingGroupForAdditional(camera);
            }
        }
        /// <summary>
        /// Returns the list of deformable surfaces alive.
        /// </summary>
        /// <returns>Returns the list of deformableSurfaces alive</returns>
        public List<DeformableSurface> CurrentDeformableSurfaces()
        {
            // Returns the live list itself, not a copy. It changes as surfaces spawn and are
            // destroyed, and a caller's edits alter the manager's state.
            return selfSavedDeformableSurfaces;
        }

        private void AddDeformableSurface(DeformableSurface deformableSurface)
        {
            // No duplicate check: a surface reported twice appears twice.
            selfSavedDeformableSurfaces.Add(deformableSurface);
            if (ObjectUtil.IsNotNull(OnDeformableSurfaceSpawn))
            {
                OnDeformableSurfaceSpawn.Invoke(deformableSurface);
            }
        }

        private void RemoveDeformableSurface(DeformableSurface deformableSurface)
        {
            // Remove drops only the first match, and the destroy event fires even when the surface
            // was not in the list.
            selfSavedDeformableSurfaces.Remove(deformableSurface);
            if (ObjectUtil.IsNotNull(OnDeformableSurfaceDestroy))
            {
                OnDeformableSurfaceDestroy.Invoke(deformableSurface);
            }
        }

        public void InitializeInScene()
        {

            // Takes the Camera on the same GameObject as each RearviewCameras found in the scene.
            _rearviewsCameras = Object.FindObjectsOfType<RearviewCameras>().Select(r => r.GetComponent<Camera>()).ToArray();
            SetCullingGroupsRearviews(_rearviewsCameras);
            
            // The extra camera is wired only in instructor mode, and only once the
            // deformable-surface environment raises OnDSReady.
            if (_simulatorModes.IsInstructorMode() && ObjectUtil.IsNotNull(_environmentComponents.DeformableSurfaceEnvironment))
            {
                _environmentComponents.DeformableSurfaceEnvironment.OnDSReady += OnDSReady;
            }
            // Reruns grouping for the current logic camera on each scene initialization, which
            // cancels any pending waits first.
            ForceUpdate();
        }

        private void OnDSReady()
        {
            if (ObjectUtil.IsNotNull(_environmentComponents.DeformableSurfaceEnvironment))
            {
                // Single-element array so the additional camera goes through the same array-based
                // registration.
                _additionalCameras = new Camera[] { _environmentComponents.DeformableSurfaceEnvironment.AdditionalCamera };
                SetCullingGroupsAdditional(_additionalCameras);
            }
        }

        public void FinalizeInExercise()
        {
            
            // These removals mirror the subscriptions made in OnSceneLoaded and InitializeInScene.
            vehicleService.OnCompletedSpawn -= ForceUpdate;
            snowSystem.OnSpawn -= AddDeformableSurface;
            snowSystem.OnDestroy -= RemoveDeformableSurface;

            if (_simulatorModes.IsInstructorMode() && ObjectUtil.IsNotNull(_environmentComponents.DeformableSurfaceEnvironment))
            {
                _environmentComponents.DeformableSurfaceEnvironment.OnDSReady -= OnDSReady;
            }
            // Cleared without raising OnDeformableSurfaceDestroy for the surfaces it held.
            selfSavedDeformableSurfaces.Clear();
            snowSystem.Close();

            // Array.Clear only nulls the entries; the cameras themselves are left alone.
            Array.Clear(_rearviewsCameras, 0, _rearviewsCameras.Length);
            _rearviewsCameras = null;

            if (ObjectUtil.IsNotNull(_additionalCameras))
            {
                Array.Clear(_additionalCameras, 0, _additionalCameras.Length);
                _additionalCameras = null;
            }

            // Unity destroys the object at the end of the frame, taking both controllers with it.
            Object.Destroy(manager);
        }

        public void SubscribeToFlow(IOrchestrator orchestrator)
        {
            orchestrator.SubscribeInitializeInScene(this);
            orchestrator.SubscribeFinalizeInExercise(this);
        }
    }
}
