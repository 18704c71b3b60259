/*
 * Zenject scene installer whose injected fields come from ProjectInstaller's bindings.
 * InstallBindings first works out the effective mode, whether the station joined a session and
 * whether the editor runs. It then binds the plugin and service order lists under the ids
 * orchestratorPlugins and initializationOrder, then the exercise configuration plugin and services
 * that depend on the mode, and last the services every mode shares. Two prefab installers and a
 * Resources settings asset add further bindings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TellaDor.Configuration;
using TellaDor.EventLog;
using TellaDor.HUD;
using Services;
using Assets.tellador.platform.DeformableMeshes;
using TellaDor.Services;
using TellaDor.Services.Audio;
using TellaDor.Services.AWSCamera;
using TellaDor.Services.EnvironmentService;
using TellaDor.Services.Infraction;
using TellaDor.Services.Orchestrator;
using TellaDor.Services.SceneryService;
using TellaDor.Services.Orchestrator.Plugins;
using TellaDor.Services.Orchestrator.Plugins.AlgorixPlugin;
using TellaDor.Services.Statistics;
using TellaDor.Services.TrainingManager;
using TellaDor.Signals;
using TellaDor.Services.Telemetry;
using TellaDor.Services.VR;
using TellaDor.Telemetry;
using TellaDor.SimulatorModes;
using UnityEngine;
using VehicleDynamics;
using VehicleFactory;
using Zenject;

namespace TellaDor.Installers
{
    /// <summary>
    /// Binds what the exercise scene runs on: the orchestrator with the plugin list of the mode,
    /// the plugins, and the scene services in the order they start; the instructor's station runs
    /// its exercise as a replay (with the exercise's environment and the bus passengers), and one
    /// that joined a session the exercise it asks the simulator for, with its spawn points, and
    /// once loaded the session's objects.
    /// </summary>
    public class SceneInstaller : MonoInstaller
    {
        /// <summary>
        /// Orchestrator plugin types for each mode: Replay has no Algoryx plugin, and Replay,
        /// TrainingManager and Debug append IExerciseInstantiatorPlugin at the end. InstallBindings
        /// looks entries up by the effective mode, so any mode it can produce needs a key here or
        /// the lookup throws KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<Mode, List<Type>> PluginsByMode = new Dictionary<Mode, List<Type>>
        {
            { Mode.Simulation, WithAlgoryx(OrchestratorPluginsConfigurations.SimulationConfiguration) },
            { Mode.Replay, OrchestratorPluginsConfigurations.ReplayConfiguration.Append(typeof(IExerciseInstantiatorPlugin)).ToList() },
            { Mode.TrainingManager, WithAlgoryx(OrchestratorPluginsConfigurations.TrainingManagerConfiguration.Append(typeof(IExerciseInstantiatorPlugin))) },
            { Mode.Debug, WithAlgoryx(OrchestratorPluginsConfigurations.DebugConfiguration.Append(typeof(IExerciseInstantiatorPlugin))) }
        };

        /// <summary>
        /// The plugins with the Algoryx one before the services, so a machine's AGX parts find the
        /// simulation; it reports ready at once where the product model leaves Algoryx off.
        /// </summary>
        private static List<Type> WithAlgoryx(IEnumerable<Type> plugins)
        {
            var list = plugins.ToList();
            // Inserting at IServicesLoaderPlugin's index moves that plugin and the rest one place
            // on, so [A, IServicesLoaderPlugin, B] becomes [A, IAlgorixEnablerPlugin,
            // IServicesLoaderPlugin, B]; the list must contain IServicesLoaderPlugin, because
            // IndexOf otherwise gives -1, Insert throws, and the static field fails to initialize.
            list.Insert(list.IndexOf(typeof(IServicesLoaderPlugin)), typeof(IAlgorixEnablerPlugin));
            return list;
        }

        /// <summary>
        /// Start order of the services for each mode, bound as "initializationOrder". Simulation
        /// and Debug share the same list; TrainingManager drops IMiningOperationsService and adds
        /// ITrainingManagerSceneService; Replay keeps only the bus, GUI, vehicle, camera,
        /// environment, object creation and minimap services and adds ITelemetryService.
        /// </summary>
        private static readonly Dictionary<Mode, List<Type>> ServicesByMode = new Dictionary<Mode, List<Type>>
        {
            { Mode.Simulation, new List<Type> { typeof(ISceneryService), typeof(IDataBusService), typeof(ISceneGUIService), typeof(IVehicleService), typeof(ISceneAudioService), typeof(IAWSCameraService), typeof(ISceneVRService), typeof(IEnvironmentService), typeof(IVegetationService), typeof(IGameObjectCreationService), typeof(IMiniMapService), typeof(ITrafficVehicleFactoryService), typeof(ITrafficService), typeof(IMiningOperationsService), typeof(IInfractionService), typeof(IStatisticService), typeof(IVehicleSpawnerService) } },
            { Mode.Replay, new List<Type> { typeof(IDataBusService), typeof(ISceneGUIService), typeof(IVehicleService), typeof(IAWSCameraService), typeof(IEnvironmentService), typeof(IGameObjectCreationService), typeof(IMiniMapService), typeof(ITelemetryService) } },
            { Mode.TrainingManager, new List<Type> { typeof(ISceneryService), typeof(IDataBusService), typeof(ISceneGUIService), typeof(IVehicleService), typeof(ISceneAudioService), typeof(IAWSCameraService), typeof(ISceneVRService), typeof(IEnvironmentService), typeof(IVegetationService), typeof(IGameObjectCreationService), typeof(IMiniMapService), typeof(ITrafficVehicleFactoryService), typeof(ITrafficService), typeof(IInfractionService), typeof(IStatisticService), typeof(ITrainingManagerSceneService), typeof(IVehicleSpawnerService) } },
            { Mode.Debug, new List<Type> { typeof(ISceneryService), typeof(IDataBusService), typeof(ISceneGUIService), typeof(IVehicleService), typeof(ISceneAudioService), typeof(IAWSCameraService), typeof(ISceneVRService), typeof(IEnvironmentService), typeof(IVegetationService), typeof(IGameObjectCreationService), typeof(IMiniMapService), typeof(ITrafficVehicleFactoryService), typeof(ITrafficService), typeof(IMiningOperationsService), typeof(IInfractionService), typeof(IStatisticService), typeof(IVehicleSpawnerService) } }
        };

        /// <summary>
        /// Key/value parameters set in the inspector; keys must be unique, since ToDictionary in
        /// InstallBindings and LaunchTrainingManagerExercise throws ArgumentException on a repeated
        /// key.
        /// </summary>
        public List<Param> testParameters = new List<Param>();

        /// <summary>
        /// Zenject injects these fields before InstallBindings runs, so the global services can be
        /// queried while bindings are made.
        /// </summary>
        [Inject]
        private ISimulatorModes _simulatorModes;

        [Inject]
        private IContextService _context;

        [Inject]
        private ITrainingManagerGlobalService _trainingManager;

        [Inject]
        private INetworkService _networkService;

        [Inject]
        private IVehicleDatabaseService _vehicleDatabase;

        public override void InstallBindings()
        {
            // The instructor's station always takes the Replay lists and bindings, whatever mode
            // is selected.
            var mode = _simulatorModes.IsInstructorMode() ? Mode.Replay : _simulatorModes.Mode;
            var editor = _simulatorModes.IsTrainingManagerMode();
            // True only on an instructor station whose network service reports a connection.
            var joined = _simulatorModes.IsInstructorMode() && _networkService.IsConnected();
            // A joined station surrounds the Replay plugins with the network steps,
            // INetInitializeFirstStepPlugin first and INetInitializeSecondStepPlugin last; Prepend
            // and Append build a new list, so the static entry stays unchanged for later scene
            // loads.
            var plugins = joined ? PluginsByMode[mode].Prepend(typeof(INetInitializeFirstStepPlugin)).Append(typeof(INetInitializeSecondStepPlugin)).ToList() : PluginsByMode[mode];
            var services = ServicesByMode[mode];
            // In the editor both lists come from TrainingManagerEditorInstaller, which is given
            // the mode's service list to start from.
            Container.BindInstance(editor ? TrainingManagerEditorInstaller.Plugins : plugins).WithId("orchestratorPlugins");
            Container.BindInstance(editor ? TrainingManagerEditorInstaller.Services(services) : services).WithId("initializationOrder");
            Container.BindInstance(testParameters.ToDictionary(p => p.key, p => p.value)).WithId("testParameters");
            // Every IHUDMessage injection in the scene shares this one empty indication message.
            Container.Bind<IHUDMessage>().FromInstance(new IndicationMessageData(string.Empty, string.Empty)).AsSingle();
            Container.BindInterfacesAndSelfTo<GlobalOrchestratorFromList>().AsSingle();
            // Spawning is bound in every case except an instructor station that replays without a
            // session.
            if (mode != Mode.Replay || joined)
            {
                Container.Bind<ISpawnPointService>().To<SpawnPointService>().AsSingle();
                Container.BindInterfacesTo<VehicleSpawnerService>().AsSingle();
            }

            // The tests run in order, and joined stations have mode Replay, so the joined test
            // must come before the plain Replay one for them to get the network configuration: a
            // connected instructor station takes NetExerciseConfigurationPlugin, a disconnected
            // one ReplayExerciseConfigurationPlugin, and the last branch covers any other mode.
            if (mode == Mode.Debug)
            {
                Container.Bind<IExerciseConfigurationPlugin>().To<SceneExerciseConfigurationPlugin>().AsSingle();
            }
            else if (mode == Mode.Simulation || joined)
            {
                Container.Bind<IExerciseConfigurationPlugin>().To<NetExerciseConfigurationPlugin>().AsSingle();
            }
            else if (mode == Mode.Replay)
            {
                Container.Bind<IExerciseConfigurationPlugin>().To<ReplayExerciseConfigurationPlugin>().AsSingle();
            }
            else if (mode == Mode.TrainingManager)
            {
                Container.Bind<IExerciseConfigurationPlugin>().To<TrainingManagerExerciseConfigurationPlugin>().AsSingle();
                Container.Bind<ITMLoaderPlugin>().To<TMLoaderPlugin>().AsSingle();
                FreeRoutesInstaller.Install(Container);
                CircuitLinesInstaller.Install(Container);
                // The editor installs its own training manager bindings from the test parameters;
                // otherwise the scene service comes from a prefab resource and the exercise file
                // is launched at once.
                if (editor)
                {
                    TrainingManagerEditorInstaller.Install(Container, testParameters);
                }
                else
                {
                    Container.BindInterfacesAndSelfTo<TrainingManagerSceneService>().FromComponentInNewPrefabResource("TrainingManager/TrainingManagerSceneService").AsSingle();
                    Container.Bind<IIsInsideTriggerHelper>().To<IsInsideTriggerHelper>().AsSingle();
                    Container.Bind<TellaDor.SceneLoaderSingleton.ISceneObjectsService>().To<TellaDor.SceneLoaderSingleton.SceneObjectsService>().AsSingle();
                    LaunchTrainingManagerExercise();
                }
            }
            else
            {
                Container.Bind<IExerciseConfigurationPlugin>().To<SimExerciseConfigurationPlugin>().AsSingle();
            }
            // These plugin bindings are the same in every mode; only the orchestratorPlugins list
            // above changes with it.
            Container.Bind<IScenesLoaderPlugin>().To<ScenesLoaderPlugin>().AsSingle();
            Container.Bind<ISceneInjectPlugin>().To<SceneInjectPlugin>().AsSingle();
            Container.Bind<IServicesLoaderPlugin>().To<ServicesLoaderPlugin>().AsSingle();
            Container.Bind<IExerciseInstantiatorPlugin>().To<ExerciseInstantiatorPlugin>().AsSingle();
            Container.Bind<INetInitializeFirstStepPlugin>().To<NetInitializeFirstStepPlugin>().AsSingle();
            Container.Bind<INetInitializeSecondStepPlugin>().To<NetInitializeSecondStepPlugin>().AsSingle();
            Container.Bind<INetInitializeThirdStepPlugin>().To<NetInitializeThirdStepPlugin>().AsSingle();
            Container.Bind<IAlgorixEnablerPlugin>().To<AlgoryxSimulationPlugin>().AsSingle();
            Container.Bind<TellaDor.Services.Algoryx.IAlgoryxCollisionsService>().To<TellaDor.Services.Algoryx.AlgoryxCollisionsService>().AsSingle();

            Container.BindInterfacesTo<VehicleService>().FromNewComponentOnNewGameObject().AsSingle();
            Container.BindInterfacesTo<StatisticsService>().FromNewComponentOnNewGameObject().AsSingle();
            Container.Bind<IVehicleFactoryService>().To<VehicleFactoryService>().AsSingle();
            // Replay binds the replay bus, a dummy infraction service and the replay and telemetry
            // services; other modes get the live bus and infraction service on new GameObjects,
            // plus a DataBusWriter that NonLazy creates even if nothing injects it.
            if (mode == Mode.Replay)
            {
                Container.BindInterfacesTo<ReplayDataBusService>().AsSingle();
                Container.Bind<IInfractionService>().To<DummyInfractionService>().AsSingle();
                Container.BindInterfacesTo<SceneReplayService>().AsSingle();
                Container.BindInterfacesTo<ReplayTelemetryService>().AsSingle();
            }
            else
            {
                Container.BindInterfacesTo<LiveDataBusService>().FromNewComponentOnNewGameObject().AsSingle();
                Container.BindInterfacesTo<InfractionService>().FromNewComponentOnNewGameObject().AsSingle();
                Container.Bind<DataBusWriter>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();
            }
            // The prefab is loaded from Resources and instantiated, receives this container's
            // injections, and only then adds its own bindings to this container; the environment
            // installer below takes the same three steps.
            var vehicleInstaller = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load<GameObject>("Vehicles/VehicleAdditionalComponentsInstaller")).GetComponent<VehicleAdditionalComponentsInstaller>();
            Container.Inject(vehicleInstaller);
            vehicleInstaller.InstallBindings();
            // PassengersService is bound to all its interfaces, but to IPassengersService only
            // when CarriesPassengers holds, so other exercises have no IPassengersService binding;
            // thanks to the short-circuit ||, CarriesPassengers runs only for that one interface.
            Container.Bind(typeof(TellaDor.Services.Passengers.PassengersService).GetInterfaces().Where(i => i != typeof(IPassengersService) || CarriesPassengers()).ToArray())
                .To<TellaDor.Services.Passengers.PassengersService>().AsSingle();
            Container.BindInterfacesTo<SceneVRService>().AsSingle();
            // Tests the global simulation mode, not the local mode variable: the mining service
            // from its prefab and the mesh factory are bound only there, and a fake mining service
            // everywhere else.
            if (_simulatorModes.IsSimulationMode())
            {
                Container.BindInterfacesTo<MiningOperationsService>().FromComponentInNewPrefabResource("Mining/MiningOperationsService").AsSingle();
                Container.Bind<DeformableMeshLODFactory>().AsSingle();
            }
            else
            {
                Container.BindInterfacesTo<FakeMiningOperationService>().AsSingle();
            }
            var cameraSettings = UnityEngine.Resources.Load<VehicleCameraSettings>("Settings/VehicleCameraSettings");
            // The settings asset's two lists are bound as arrays, so they are injected by type
            // alone.
            Container.BindInstance(cameraSettings.CameraSettings.ToArray());
            Container.BindInstance(cameraSettings.BehaviourData.ToArray());
            // A 640 by 360 render texture with a 24-bit depth buffer, injected under the id
            // passengerCamera.
            Container.BindInstance(new UnityEngine.RenderTexture(640, 360, 24)).WithId("passengerCamera");
            Container.Bind<IAWSCameraSystem>().To<AWSCameraSystem>().AsSingle();
            Container.Bind<PivotHandler>().AsSingle();
            Container.Bind<ISpecialScreenService>().To<SpecialScreenService>().AsSingle();
            Container.Bind<IRearviewService>().To<RearviewService>().AsSingle();
            // NonLazy creates the culling manager with the scene rather than waiting for an
            // injection.
            Container.Bind<Legacy.Culling.CullingManager>().AsSingle().NonLazy();
            Container.BindInterfacesTo<VegetationService>().FromNewComponentOnNewGameObject().AsSingle();
            // Replay gets AWSPIPOCameraService on a new GameObject, live runs outside the editor
            // get AWSCameraService from its prefab, and editor runs outside Replay get neither
            // here.
            if (mode == Mode.Replay)
            {
                Container.BindInterfacesTo<AWSPIPOCameraService>().FromNewComponentOnNewGameObject().AsSingle();
            }
            else if (!editor)
            {
                Container.BindInterfacesTo<AWSCameraService>().FromComponentInNewPrefabResource("Cameras/AWSCameraService").AsSingle();
            }
            Container.BindInterfacesTo<GameObjectCreationService>().FromNewComponentOnNewGameObject().AsSingle();
            Container.BindInterfacesTo<MiniMapService>().FromComponentInNewPrefabResource("Minimap/MiniMapService").AsSingle();
            // A new ScenesDataSetting instance created in memory, not an asset loaded from disk.
            Container.BindInstance(UnityEngine.ScriptableObject.CreateInstance<ScenesDataSetting>());
            Container.BindInterfacesTo<SceneryService>().AsSingle();
            var environmentInstaller = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load<GameObject>("Environment/EnvironmentInstaller")).GetComponent<EnvironmentInstaller>();
            Container.Inject(environmentInstaller);
            environmentInstaller.InstallBindings();
            Container.BindInterfacesTo<TrafficVehicleFactoryService>().FromComponentInNewPrefabResource("Traffic/TrafficVehicleFactoryService").AsSingle();
            // Factories rather than singles: each Create call makes a new collider utility on a
            // new GameObject, or a new player finder from its prefab.
            Container.BindFactory<EncapsulateColliderUtility, TrafficService.ColliderFactory>().FromNewComponentOnNewGameObject();
            Container.BindFactory<JALTALORTrafficPlayerFinder, TrafficService.PlayerFinderFactory>().FromComponentInNewPrefabResource("Traffic/PlayerFinder");
            Container.BindInterfacesTo<TrafficService>().FromNewComponentOnNewGameObject().AsSingle();
            Container.Bind<ServiceHelper>().AsSingle();
            // Spawn signals are declared in the scene container, so they exist only while this
            // scene's context lives.
            Container.DeclareSignal<StartSpawnSignal>();
            Container.DeclareSignal<EndSpawnSignal>();
            Container.DeclareSignal<SpawnRequestedSignalByTransform>();
            Container.DeclareSignal<SpawnRequestedSignalByVectorQuaternion>();
            Container.BindInterfacesTo<SceneGUIService>().AsSingle();
            Container.BindInterfacesAndSelfTo<SMKTimeManager>().AsSingle();
            Container.BindInterfacesAndSelfTo<EventHistoryLogger>().AsSingle();
            Container.BindInterfacesTo<DriverTargetService>().AsSingle();
        }

        /// <summary>
        /// Whether the exercise's vehicle carries passengers (the bus), whose stop requests go on
        /// the data bus.
        /// </summary>
        private bool CarriesPassengers()
        {
            // The vehicle comes only from the inspector's testParameters under
            // VehicleService.VehicleTypeParam; a missing key or a menu key the database does not
            // know gives false, as does any vehicle that is not a bus.
            var vehicle = testParameters.FirstOrDefault(p => p.key == VehicleService.VehicleTypeParam);
            var staticInfo = vehicle == null ? null : _vehicleDatabase.GetByMenuKey(vehicle.value);
            return staticInfo != null && staticInfo.IsBus();
        }

        /// <summary>
        /// The exercise file given as "TMFilePath" is loaded and started as soon as the scene has
        /// loaded, with the other parameters as the exercise's.
        /// </summary>
        private void LaunchTrainingManagerExercise()
        {
            var file = testParameters.FirstOrDefault(p => p.key == "TMFilePath");
            if (file == null)
            {
                return;
            }
            // The path and ExerciseType (set to true) go into the context first, then all
            // parameters, TMFilePath included, are validated before LoadExercise runs.
            _context.SetVariableValue("TMFilePath", file.value);
            _context.SetVariableValue("ExerciseType", true);
            _context.ValidateParameters(testParameters.ToDictionary(p => p.key, p => p.value));
            _trainingManager.LoadExercise(file.value);
        }
    }
}
