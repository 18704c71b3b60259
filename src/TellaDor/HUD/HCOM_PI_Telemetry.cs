/*
 * Builds the vehicle-specific telemetry panel inside the descriptor's telemetry canvas group once
 * the vehicle's HUD data is known. Outside Replay, that data comes from the remote vehicle's
 * static info; in Replay, it comes from the vehicle database entry named by the replay session.
 * Several triggers funnel into LoadVehicleTelemetryPanel: the vehicle service arriving through the
 * event hub, the remote vehicle appearing, OnEnable, replay session info loading, and entering the
 * simulation. The _loaded flag lets only the first qualifying call build, until leaving the
 * simulation clears it. The panel's descriptors are then matched to component types through an
 * injected name map, and those components are created, initialized and shown.
 */
using System.Collections.Generic;
using TellaDor.Services;
using TellaDor.SimulatorModes;
using UnityEngine;
using Zenject;
using VehicleDynamics;
using TellaDor.ZMS;
using TellaDor.Services.Replay;
using TellaDor.Services.Telemetry;

namespace TellaDor.HUD
{
    /// <summary>
    /// HUD Component responsible for spawning the Telemetry required for the Scenario to show when on a Running Simulation.
    /// </summary>
    public class HCOM_PI_Telemetry : AbstractHComponent
    {
        private List<AbstractHComponent> componentsToShow = new List<AbstractHComponent>();
        private IContextService _contextService;

        private HDES_PI_Telemetry telemetryDescriptor;

        private GlobalOrchestratorFromList _globalOrchestrator;
        private IEventHUB _eventHub;
        private IVehicleService _vehicleService;
        private DiContainer _container;
        private ISimulatorModes _simulatorModes;
        private IGlobalTelemetryService _globaGlobalTelemetryService;
        private IVehicleDatabaseService _vehicleDb;
        private ReplayFileManager _replayFile;

        /// <summary>
        /// Maps a descriptor's full type name to a comma-separated list of component type names to
        /// add for it.
        /// </summary>
        [Inject(Id = "descriptorsToComponents")] protected Dictionary<string, string> DescriptorToComponent;

        private Subscription<IVehicleService> _vehicleSubscription;
        private bool _subscribed = false;
        private bool _loaded = false;
        private HUDVehicleData _hudVehicleData;
        /// <summary>
        /// Zenject method injection. The vehicle-service subscription is made only while
        /// _subscribed is false, and OnDestroy clears the flag again.
        /// </summary>
        [Inject]
        private void Initialize(Configuration.IConfiguration configuration, IContextService contextService, GlobalOrchestratorFromList globalOrchestrator, IEventHUB eventHub, DiContainer container, ISimulatorModes simulatorModes, IGlobalTelemetryService gloaGlobalTelemetryService, IVehicleDatabaseService vehicleDb, ReplayFileManager replayFile)
        {
            _contextService = contextService;
            _globalOrchestrator = globalOrchestrator;
            _eventHub = eventHub;
            _container = container;
            _simulatorModes = simulatorModes;
            _globaGlobalTelemetryService = gloaGlobalTelemetryService;
            _vehicleDb = vehicleDb;
            _replayFile = replayFile;
            _globalOrchestrator.OnGoToSimulationEvent += OnEnterSimulation;
            _globalOrchestrator.OnBackFromSimulationEvent += OnExitSimulation;
            _hudVehicleData = null;

            if (!_subscribed)
            {
                _subscribed = true;
                _vehicleSubscription = _eventHub.Subscribe<IVehicleService>(OnReadyVehicleService);
            }

        }

        /// <summary>
        /// If the remote vehicle is not there yet, loading waits for OnRemoteVehicle; otherwise it
        /// happens at once.
        /// </summary>
        private void OnReadyVehicleService(IVehicleService obj)
        {
            _vehicleService = obj;

            if (_vehicleService.RemoteMotorVehicle == null)
            {
                _vehicleService.OnRemoteVehicle += OnRemoteVehicle;
            }
            else
            {
                LoadVehicleTelemetryPanel();
            }
        }

        /// <summary>
        /// In Replay, nothing loads unless the file at the context's TelemetryFilePath exists. That
        /// check is skipped when _subscribed is false.
        /// </summary>
        private void LoadVehicleTelemetryPanel()
        {
            if (_subscribed && _simulatorModes.Mode == Mode.Replay)
            {
                if(!ReplayFileManager.Exists(_contextService.GetVariableValue<string>("TelemetryFilePath")))
                    return;
            }
            
            // No load if there are no vehicleService or already loaded or screen finished
            if (_loaded || ObjectUtil.IsNull(_vehicleService) && ObjectUtil.IsNull(_hudVehicleData) ||
                _simulatorModes.Mode == Mode.Replay && ObjectUtil.IsNull(_hudVehicleData) ||
                ObjectUtil.IsNull(_globaGlobalTelemetryService) || !enabled)
                return;

            _loaded = true;
            if (_simulatorModes.Mode != Mode.Replay)
            {
                // Outside Replay, the vehicle's own HUD data always replaces any stored value.
                // Replay keeps the data looked up from the session.
                _hudVehicleData = _vehicleService.RemoteStaticInfo.HudData;
            }
            

            (_globaGlobalTelemetryService as GlobalTelemetryService).VehicleInfo = _hudVehicleData;

            // DestroyImmediate removes the group's first child right away, before the new panel is
            // parented. If a previous load left only its panel there, that panel is the one
            // replaced.
            DestroyImmediate(telemetryDescriptor.TelemetryCanvasGroup.transform.GetChild(0).gameObject);

            var telemetryPanel = _hudVehicleData.telemetryPanel; // prefab

            // Spawn dynamically HUD and link here - because its dependency to the telemetry of the vehicle
            GameObject hudObject = _container.InstantiatePrefabResource(telemetryPanel.name);
            RectTransform hudRT = hudObject.GetComponent<RectTransform>();

            // Anchors at 0 and 1 with a zero sizeDelta stretch the panel to fill its parent.
            // Passing false to SetParent keeps these local values.
            hudRT.anchorMax = Vector2.one;
            hudRT.anchorMin = Vector2.zero;
            hudRT.sizeDelta = Vector2.zero;

            hudRT.localPosition = Vector3.zero;
            hudRT.localScale = Vector3.one;
            hudRT.anchoredPosition = Vector2.zero;

            hudObject.transform.SetParent(telemetryDescriptor.TelemetryCanvasGroup.transform, false);

            // Components & Descriptors
            componentsToShow.Clear();
            // Covers the panel root and its active children. Descriptors whose type name has no
            // map entry get no components.
            foreach (var descriptor in hudObject.GetComponentsInChildren<AbstractHComponentDescriptor>())
            {
                // Get Components for every descriptor
                string descriptorTypeName = descriptor.GetType().ToString();
                string value;
                if (DescriptorToComponent.TryGetValue(descriptorTypeName, out value))
                {
                    // Entries are trimmed, so "A, B" yields two types. Type.GetType resolves names
                    // without an assembly only in the calling assembly or mscorlib.
                    string[] vals = value.Split(',');

                    for (int i = 0; i < vals.Length; i++)
                    {
                        AbstractHComponent c = (AbstractHComponent) _container.InstantiateComponent(System.Type.GetType(vals[i].Trim()), descriptor.gameObject);

                        c.InitializeComponent(_screen, descriptor);

                        componentsToShow.Add(c);
                    }

                }
            }

            // Components show
            foreach (AbstractHComponent component in componentsToShow)
            {
                // Every created component receives this component's own screen data.
                component.ShowComponent(_screenData);
            }
        }

        /// <summary>
        /// Detaches itself, so the remote-vehicle event triggers one load per subscription.
        /// </summary>
        private void OnRemoteVehicle()
        {
            _vehicleService.OnRemoteVehicle -= OnRemoteVehicle;
            LoadVehicleTelemetryPanel();

        }

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);

            telemetryDescriptor = (HDES_PI_Telemetry)descriptor;
        }

        public override void ShowComponent(object screenData)
        {

        }

        void OnDestroy()
        {
            _vehicleService = null;
            _subscribed = false;
            _eventHub.UnSubscribe(_vehicleSubscription);

            if (_globalOrchestrator.IsNotNull())
            {
                _globalOrchestrator.OnBackFromSimulationEvent -= OnExitSimulation;
                _globalOrchestrator.OnGoToSimulationEvent -= OnEnterSimulation;
            }
        }

        /// <summary>
        /// In Replay, if the session is not loaded yet, loading is deferred to OnSessionInfoLoaded.
        /// An unknown vehicle key gives null HUD data, which makes the load return early.
        /// </summary>
        void OnEnable()
        {
            if (_simulatorModes.IsNotNull() && _simulatorModes.Mode == Mode.Replay)
            {
                if (_replayFile.Session.IsNull())
                {
                    _replayFile.OnSessionInfoLoaded += OnSessionInfoLoaded;
                }
                else
                {
                    _hudVehicleData = _vehicleDb.GetByMenuKey(_replayFile.Session.Vehicle).IsNotNull() ? 
                        _vehicleDb.GetByMenuKey(_replayFile.Session.Vehicle).HudData : null;
                }
            }

            LoadVehicleTelemetryPanel();

        }

        void OnSessionInfoLoaded()
        {
            _replayFile.OnSessionInfoLoaded -= OnSessionInfoLoaded;
            _hudVehicleData = _vehicleDb.GetByMenuKey(_replayFile.Session.Vehicle).IsNotNull()
                ? _vehicleDb.GetByMenuKey(_replayFile.Session.Vehicle).HudData
                : null;
            LoadVehicleTelemetryPanel();
        }

        void OnEnterSimulation()
        {
            if (_simulatorModes.IsNotNull() && _simulatorModes.Mode == Mode.Replay)
            {
                if (_replayFile.Session.IsNull())
                {
                    _replayFile.OnSessionInfoLoaded += OnSessionInfoLoaded;
                }
                else
                {
                    _hudVehicleData = _vehicleDb.GetByMenuKey(_replayFile.Session.Vehicle).IsNotNull() ?
                        _vehicleDb.GetByMenuKey(_replayFile.Session.Vehicle).HudData : null;
                }
            }

            LoadVehicleTelemetryPanel();
            
        }

        /// <summary>
        /// Reset so the next OnEnterSimulation builds the panel anew.
        /// </summary>
        void OnExitSimulation()
        {
            _loaded = false;
            _hudVehicleData = null;
        }
    }
}
