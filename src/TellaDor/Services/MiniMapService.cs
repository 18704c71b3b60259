/*
 * Sets up the scene minimap and shows or hides it. InitializeInScene creates the minimap prefab
 * through the creation service, parents it under this service and centres its LogicMinimap over
 * the scenery, but the minimap cannot be shown yet. SetMinimapConfig must be called afterwards
 * with the HUD panel descriptor. It wires the UI parts into the LogicMinimap, initialises it and
 * adds icons for points of interest and vehicles, and only after that does EnableMiniMap take
 * effect. The remote vehicle icon is added at once when that vehicle already exists, or later when
 * the vehicle service reports it.
 */
using minimap;
using TellaDor.Configuration;
using TellaDor.HUD;
using TellaDor.Services.SceneryService;
using UnityEngine;
using Zenject;

namespace TellaDor.Services
{
    public class MiniMapService : MonoService, IMiniMapService
    {
        #region Fields

        [SerializeField]
        private GameObject _miniMapPrefab;

        [SerializeField]
        private bl_MMItemInfo _playerIcon;

        [SerializeField]
        private bl_MMItemInfo _instructorIcon;

        /// <summary>
        /// Taken from the created minimap's children; null until InitializeInScene runs.
        /// </summary>
        private LogicMinimap _miniMapComponent;
        private GameObject _minimap;

        [Inject]
        private VehicleDynamics.IVehicleService _vehicleService;

        [Inject]
        private IGameObjectCreationService _gameObjectCreationService;

        [Inject]
        private IGUIService _guiService;

        [Inject]
        private IConfiguration _configuration;

        [Inject]
        private IInputMapService _inputMapService;

        [Inject]
        private ISceneryService _sceneryService;

        private HDES_IG_MinimapPanel _minimapDescriptor;

        /// <summary>
        /// Set only at the end of SetMinimapConfig. It keeps EnableMiniMap from touching the
        /// descriptor before it is assigned.
        /// </summary>
        private bool _miniMapConfigured;
        #endregion

        #region Properties
        /// <summary>
        /// Returns a reference to the initialized minimap
        /// </summary>
        public LogicMinimap MiniMap { get { return _miniMapComponent; } }
        #endregion

        #region Events
        public override event ServiceReady OnServiceReady;
        public override event ServiceInitializationFailed OnServiceFailed;
        #endregion

        #region Methods
        /// <summary>
        /// Toogle that turns on/off the minimap
        /// </summary>
        /// <param name="enabled">Enables/turns on the minimap</param>
        public void EnableMiniMap(bool enabled)
        {
            // Before configuration the call does nothing, including the hiding call made from
            // InitializeInScene.
            if (_miniMapConfigured)
            {
                _minimap.SetActive(enabled);
                // The panel's CanvasGroup is faded out and made non-interactive rather than
                // deactivated.
                _minimapDescriptor.RootPanel.GetComponent<CanvasGroup>().alpha = (enabled ? 1 : 0);
                _minimapDescriptor.RootPanel.GetComponent<CanvasGroup>().interactable = enabled;
                _minimapDescriptor.RootPanel.GetComponent<CanvasGroup>().blocksRaycasts = enabled;
                // The "PI" input map is switched the opposite way to the minimap, so it is on
                // while the minimap is hidden.
                _inputMapService.SetMapEnabled("PI", !enabled);
            }
        }

        public void SetMinimapConfig(IHComponentDescriptor descriptor)
        {
            // Descriptors of any other type are ignored, leaving the minimap unconfigured.
            if(descriptor is HDES_IG_MinimapPanel)
            {
                _minimapDescriptor = (HDES_IG_MinimapPanel)descriptor;
                _miniMapComponent.MMUIRoot = _minimapDescriptor.Background.GetComponent<RectTransform>();
                _miniMapComponent.MapCanvas = _minimapDescriptor.miniMapCanvas;
                _miniMapComponent.DragArea = _minimapDescriptor.DragArea.GetComponent<MinimapDragArea>();
                // The culling mask from MinimapSetting is applied only if the scenery service is
                // already ready; otherwise the camera keeps its current mask.
                if(_sceneryService.IsServiceReady)
                {
                    _miniMapComponent.MinimapCamera.cullingMask = (int)_configuration.GetSetting<MinimapSetting>().MinimapLayers;
                }
              
                // Init runs after the UI references are assigned and before any items are created.
                _miniMapComponent.Init();
                EnablePOIIcons();
                CreateIcons();
                _miniMapConfigured = true;
            }
        }

        #region Scene Service
        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            if (CheckInstance())
            {
                if (OnServiceFailed != null)
                    OnServiceFailed(this, (int)ServiceInitErrorCodes.INSTANCED_TWICE, (int)CodeErrorLevel.ERROR, string.Format("Service {0} has been instanced twice", ServiceName));
                return;
            }           

            _minimap = _gameObjectCreationService.Create(_miniMapPrefab);
            TransformUtils.AddChildAndResetItsLocalPositionAndRotation(this.transform, _minimap.transform);
            EnableMiniMap(false);


            _miniMapComponent = _minimap.GetComponentInChildren<LogicMinimap>();
            // Height is fixed at 20, and x and z come from SceneryCentre; for example, a centre at
            // (500, 0, 300) places it at (500, 20, 300).
            _miniMapComponent.transform.position = new Vector3(_configuration.GetSetting<BasicScenerySetting>().SceneryCentre.x, 20, _configuration.GetSetting<BasicScenerySetting>().SceneryCentre.z);            
            IsServiceReady = true;
            if (OnServiceReady != null)
                OnServiceReady(this);
        }



        public void FinalizeInScene()
        {

        }

        public void OnExerciseEndInScene()
        {
            // Re-enables the input map that the minimap's visibility had been toggling.
            _inputMapService.SetMapEnabled("PI", true);
            IsServiceReady = false;
        }
        #endregion

        private void CreateIcons()
        {
            // The instructor icon always follows the main vehicle's 3D model.
            _instructorIcon.Target = _vehicleService.MainVehicle.Model3D.transform;
            _miniMapComponent.CreateNewItem(_instructorIcon);

            if (_vehicleService.RemoteMotorVehicle != null)
            {
                Transform remoteTransform = _vehicleService.RemoteMotorVehicle.GraphicVehicle.transform;
                _playerIcon.Target = remoteTransform;
                _miniMapComponent.CreateNewItem(_playerIcon);
            }
            else
            {
                // OnVehicleReady removes this subscription, so the player icon is added only once.
                _vehicleService.OnRemoteVehicle += OnVehicleReady;
            }
        }

        private void EnablePOIIcons()
        {
            // Only points of interest present in the scene at configuration time get icons.
            PointOfInterestDescriptor[] POIDescriptors = FindObjectsOfType<PointOfInterestDescriptor>();

            foreach (PointOfInterestDescriptor item in POIDescriptors)
            {
                _miniMapComponent.CreateNewItem(item.ItemInfo);
            }
        }
        
        private void OnVehicleReady()
        {
            _vehicleService.OnRemoteVehicle -= OnVehicleReady;
            // Here the icon targets the vehicle's Transform, whereas CreateIcons uses its
            // GraphicVehicle transform.
            Transform remoteTransform = _vehicleService.RemoteMotorVehicle.Transform;
            _playerIcon.Target = remoteTransform;
            _miniMapComponent.CreateNewItem(_playerIcon);
        }
        #endregion
    }
}
