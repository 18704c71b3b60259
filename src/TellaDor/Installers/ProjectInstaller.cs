/*
 * Zenject project installer that registers the services every scene shares. Most of them are
 * single instances created when first injected, and SceneInstaller's bindings build on top of
 * them. The mode and editor flags are set in the inspector and reach the rest of the program only
 * through the SimulatorModeService bound first; editor also decides which training manager global
 * service is bound. The descriptor-to-handler table goes to the container under an id, for the HUD
 * screens to look up which handler type serves each descriptor.
 */
using System.Collections.Generic;
using TellaDor.Configuration;
using TellaDor.Services;
using TellaDor.Services.Audio;
using TellaDor.Services.Locutions;
using TellaDor.Services.Replay;
using TellaDor.Services.TrainingManager;
using TellaDor.Services.VR;
using TellaDor.SimulatorModes;
using TellaDor.ZMS;
using UnityEngine;
using Zenject;

namespace TellaDor.Installers
{
    /// <summary>
    /// Binds the global services, which live for the whole run of the program.
    /// </summary>
    public class ProjectInstaller : MonoInstaller
    {
        /// <summary>
        /// Descriptor type name to the comma-separated type names of the handlers a screen adds for it.
        /// </summary>
        private static readonly Dictionary<string, string> DescriptorsToComponents = new Dictionary<string, string>
        {
            { "TellaDor.HUD.HDES_FreePracticeMenu", "TellaDor.HUD.HCOM_FreePracticeMenu" },
            { "TellaDor.HUD.HDES_IG_Timer", "TellaDor.HUD.HCOM_IG_Timer" },
            { "TellaDor.HUD.HDES_IG_InfractionsBar", "TellaDor.HUD.HCOM_IG_InfractionsBar" },
            { "TellaDor.HUD.HDES_IG_DriverLicensePanel", "TellaDor.HUD.HCOM_IG_DriverLicensePanel" },
            { "TellaDor.HUD.HDES_IG_MessagePanel", "TellaDor.HUD.HCOM_IG_MessagePanel" },
            { "TellaDor.HUD.HDES_IG_IndicationsPanel", "TellaDor.HUD.HCOM_IG_IndicationsPanel" },
            { "TellaDor.HUD.HDES_IG_SlopePanel", "TellaDor.HUD.HCOM_IG_SlopePanel" },
            { "TellaDor.HUD.HDES_IG_ParkingSensorPanel", "TellaDor.HUD.HCOM_IG_ParkingSensorPanel" },
            { "TellaDor.HUD.HDES_IG_WeatherAndTime", "TellaDor.HUD.HCOM_IG_WeatherAndTime" },
            { "TellaDor.HUD.HDES_IG_GoalsPanel", "TellaDor.HUD.HCOM_IG_GoalsPanel" },
            { "TellaDor.HUD.HDES_IG_NavigationSystem", "TellaDor.HUD.HCOM_IG_NavigationSystem" },
            { "TellaDor.HUD.HDES_IG_InstructorPanel", "TellaDor.HUD.HCOM_IG_InstructorPanel" },
            { "TellaDor.HUD.HDES_IG_MinimapPanel", "TellaDor.HUD.HCOM_IG_MinimapPanel" },
            { "TellaDor.HUD.HDES_IG_ObserverPanel", "TellaDor.HUD.HCOM_IG_ObserverPanel" },
            { "TellaDor.HUD.HDES_IG_PO_SlopePanel", "TellaDor.HUD.HCOM_IG_PO_SlopePanel" },
            { "TellaDor.HUD.HDES_IG_LoadPanel", "TellaDor.HUD.HCOM_IG_LoadPanel" },
            { "TellaDor.HUD.HDES_PI_Value", "TellaDor.HUD.HCOM_PI_Value" },
            { "TellaDor.HUD.HDES_PI_TrafficIntensity", "TellaDor.HUD.HCOM_PI_TrafficIntensity" },
            { "TellaDor.HUD.HDES_PI_Environment", "TellaDor.HUD.HCOM_PI_Environment" },
            { "TellaDor.HUD.HDES_PI_DistanceObstacles", "TellaDor.HUD.HCOM_PI_DistanceObstacles" },
            { "TellaDor.HUD.HDES_PI_Traffic", "TellaDor.HUD.HCOM_PI_Traffic" },
            { "TellaDor.HUD.HDES_PI_UserBehavior", "TellaDor.HUD.HCOM_PI_UserBehavior" },
            { "TellaDor.HUD.HDES_PI_Spawn", "TellaDor.HUD.HCOM_PI_Spawn" },
            { "TellaDor.HUD.HDES_PI_CameraButton", "TellaDor.HUD.HCOM_PI_CameraButton" },
            { "TellaDor.HUD.HDES_PI_Failure", "TellaDor.HUD.HCOM_PI_Failure" },
            { "TellaDor.HUD.HDES_PI_Telemetry", "TellaDor.HUD.HCOM_PI_Telemetry" },
            { "TellaDor.HUD.HDES_PI_Bus", "TellaDor.HUD.HCOM_PI_Bus" },
            { "TellaDor.HUD.HDES_PI_SimulatorList", "TellaDor.HUD.HCOM_PI_SimulatorList" },
            { "TellaDor.HUD.HDES_PI_CamStreamingAndBrowser", "TellaDor.HUD.HCOM_PI_CamStreamingAndBrowser" },
            { "TellaDor.HUD.HDES_PI_SpawnValue", "TellaDor.HUD.HCOM_PI_SpawnValue" },
            { "TellaDor.HUD.HDES_PI_ChargeLevel", "TellaDor.HUD.HCOM_PI_ChargeLevel" },
            { "TellaDor.HUD.HDES_PI_ChargeViscosity", "TellaDor.HUD.HCOM_PI_ChargeViscosity" },
            { "TellaDor.HUD.HDES_PI_ChargePosition", "TellaDor.HUD.HCOM_PI_ChargePosition" },
            { "TellaDor.HUD.HDES_PedalIndicationPanel", "TellaDor.HUD.HCOM_PedalIndicationPanel" },
            { "TellaDor.HUD.HDES_Speedometer", "TellaDor.HUD.HCOM_SpeedometerHandler" },
            { "TellaDor.HUD.HDES_Tachometer", "TellaDor.HUD.HCOM_TachometerHandler" },
            { "TellaDor.HUD.HDES_TP_Lights", "TellaDor.HUD.TPLightsHandler" },
            { "TellaDor.HUD.HDES_ControlPanel", "TellaDor.HUD.HCOM_ControlPanel" },
            { "TellaDor.HUD.HDES_AcceleratorDescriptor", "TellaDor.HUD.HCOM_AcceleratorHandler" },
            { "TellaDor.HUD.HDES_BrakeDescriptor", "TellaDor.HUD.HCOM_BrakeHandler" },
            { "TellaDor.HUD.HDES_ClutchDescriptor", "TellaDor.HUD.HCOM_ClutchHandler" },
            { "TellaDor.HUD.HDES_TP_Gear", "TellaDor.HUD.TPGearHandler" },
            { "TellaDor.HUD.HDES_TP_LedRPM", "TellaDor.HUD.TPLedRPMHandler" },
            { "TellaDor.HUD.HDES_TP_Velocity", "TellaDor.HUD.TPVelocityHandler" },
            { "TellaDor.HUD.HDES_TP_RPM", "TellaDor.HUD.TPRPMHandler" },
            { "TellaDor.HUD.HDES_TP_PressionHeatBatteryOthers", "TellaDor.HUD.TPPressionHeatBateryAndOthersHandler" },
            { "TellaDor.HUD.HDES_TP_RetarderAbsAsrOthers", "TellaDor.HUD.TPRetarderABSAndOthersHandler" },
            { "TellaDor.HUD.HDES_TP_VehicleType", "TellaDor.HUD.TPVehicleTypeHandler" },
            { "TellaDor.HUD.HDES_BrakeAssistant", "TellaDor.HUD.HCOM_BrakeAssistantHandler" },
            { "TellaDor.HUD.HDES_BP_BikeFailures", "TellaDor.HUD.BPBikeFailuresHandler" },
            { "TellaDor.HUD.HDES_BP_Gasoline", "TellaDor.HUD.BPGasolineHandler" },
            { "TellaDor.HUD.HDES_BP_Lights", "TellaDor.HUD.BPLightsHandler" },
            { "TellaDor.HUD.HDES_BP_Odometers", "TellaDor.HUD.BPOdometersBikeHandler" },
            { "TellaDor.HUD.HDES_BP_RPM", "TellaDor.HUD.BPRPMBikeHandler" },
            { "TellaDor.HUD.HDES_DP_Failures", "TellaDor.HUD.DPFailuresHandler" },
            { "TellaDor.HUD.HDES_DP_Indicators", "TellaDor.HUD.DPIndicatorsHandler" },
            { "TellaDor.HUD.HDES_DP_Lights", "TellaDor.HUD.DPLightsHandler" },
            { "TellaDor.HUD.HDES_PP_Failures", "TellaDor.HUD.PPFailuresHandler" },
            { "TellaDor.HUD.HDES_PP_Indicators", "TellaDor.HUD.PPIndicatorsHandler" },
            { "TellaDor.HUD.HDES_PP_Lights", "TellaDor.HUD.PPLightsHandler" },
            { "TellaDor.HUD.HDES_IG_InclinometerPanel", "TellaDor.HUD.PPInclinometerHandler" },
            { "TellaDor.HUD.HDES_BDZP_Lights", "TellaDor.HUD.BDZPLightsHandler" },
            { "TellaDor.HUD.HDES_LSP_LightIndicators", "TellaDor.HUD.HCOM_LSP_LightIndicators" },
            { "TellaDor.HUD.HDES_LSP_WaterHeatAndFuel", "TellaDor.HUD.HCOM_LSP_WaterHeatAndFuel" },
            { "TellaDor.HUD.HDES_LSP_WeatherAndDayTime", "TellaDor.HUD.HCOM_LSP_WeatherAndDayTime" }
        };

        /// <summary>
        /// Inspector choice of the mode the whole program runs in; it stays Simulation unless
        /// changed on the installer.
        /// </summary>
        public Mode mode = Mode.Simulation;

        /// <summary>
        /// In the TrainingManager mode, the Training Manager editor rather than the exercise.
        /// </summary>
        public bool editor;

        /// <summary>
        /// Zenject resolves bindings only after every installer has run, so the order of statements
        /// here does not decide which dependency exists first.
        /// </summary>
        public override void InstallBindings()
        {
            // Built here from the inspector fields, so the mode is fixed for the whole run;
            // SceneInstaller reads it back to choose its plugin and service lists.
            Container.Bind<ISimulatorModes>().FromInstance(new SimulatorModeService(mode, editor)).AsSingle();
            // BindInterfacesTo exposes GlobalConfiguration only through its interfaces and not as
            // its own class; the same holds for every BindInterfacesTo below, while
            // BindInterfacesAndSelfTo also exposes the class.
            Container.BindInterfacesTo<GlobalConfiguration>().AsSingle();
            Container.Bind<IContextService>().To<ContextService>().AsSingle();
            // Coroutines need a MonoBehaviour, so the service is a component on a new GameObject;
            // NonLazy creates it as soon as the container is built rather than on first injection.
            Container.Bind<ICoroutineService>().To<CoroutineService>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();
            GameObject trackedDevices = new GameObject("TrackedDevices");
            // Parenting under the installer makes the TrackedDevices object share the installer
            // object's lifetime.
            trackedDevices.transform.SetParent(transform, false);
            // Bound by id, so only injections that ask for "TrackedDevices" receive this
            // GameObject.
            Container.BindInstance(trackedDevices).WithId("TrackedDevices");
            Container.Bind<IGlobalVRService>().To<GlobalVRService>().AsSingle();
            Container.BindInterfacesTo<GlobalVRStarter>().AsSingle();
            Container.Bind<IGlobalCameraService>().To<GlobalCameraService>().AsSingle();
            Container.Bind<TellaDor.Services.ProductService.IProductService>().To<TellaDor.Services.ProductService.ProductService>().AsSingle();
            Container.Bind<IGUIService>().To<GUIService>().AsSingle();
            // Bound under the id "descriptorsToComponents", which consumers must use to get the
            // table; each entry shown maps one descriptor type name to one handler type name, for
            // example HDES_Speedometer to HCOM_SpeedometerHandler.
            Container.BindInstance(DescriptorsToComponents).WithId("descriptorsToComponents");
            Container.BindInterfacesTo<LocalizationService>().AsSingle();
            Container.BindInterfacesTo<EventHUB>().AsSingle();
            Container.Bind<ProductFsmFactory>().AsSingle();
            // Signals declared in the project container can be fired and subscribed to from every
            // scene's container.
            Container.DeclareSignal<ExitGUIControlSignal>();
            Container.DeclareSignal<ErrorGUIControlSignal>();
            Container.DeclareSignal<SimClosingNetSessionSignal>();
            // Editor runs bind the editor's global service to its interfaces and its own class;
            // other runs bind TrainingManagerGlobalService to ITrainingManagerGlobalService only.
            if (editor)
            {
                Container.BindInterfacesAndSelfTo<TrainingManagerEditorGlobalService>().AsSingle();
            }
            else
            {
                Container.Bind<ITrainingManagerGlobalService>().To<TrainingManagerGlobalService>().AsSingle();
            }
            // Locution and audio services are components, so each gets a new GameObject of its
            // own.
            Container.BindInterfacesTo<GlobalLocutionService>().FromNewComponentOnNewGameObject().AsSingle();
            Container.Bind<IGlobalSceneryService>().To<GlobalSceneryService>().AsSingle();
            Container.BindInterfacesTo<BundleService>().AsSingle();
            // The input player name is a plain string, so the id "InputPlayerName" keeps it apart
            // from any other string injection.
            Container.BindInstance(RewiredInputManager.PlayerName).WithId("InputPlayerName");
            // InputService is bound twice: as ITickable so Zenject ticks it every frame, and as
            // IInputService only where it is injected into InputServiceDecorator, so that class
            // alone gets the undecorated service.
            Container.Bind<ITickable>().To<InputService>().AsSingle();
            Container.Bind<IInputService>().To<InputService>().AsSingle().WhenInjectedInto<InputServiceDecorator>();
            Container.BindInterfacesTo<DialFilter>().AsSingle();
            Container.BindInterfacesAndSelfTo<FalseEventsControllerForRewired>().AsSingle();
            Container.BindInterfacesAndSelfTo<OnGUIControllerForRewired>().AsSingle();
            Container.BindInterfacesTo<ProductBabelController>().AsSingle();
            Container.BindInterfacesTo<NetControllerForRewired>().AsSingle();
            Container.Bind<TellaDor.Services.Telemetry.IGlobalTelemetryService>().To<TellaDor.Services.Telemetry.GlobalTelemetryService>().AsSingle();
            Container.Bind<ISimFleetService>().To<SimFleetService>().AsSingle();
            Container.Bind<IVehicleDatabaseService>().To<VehicleDatabaseService>().AsSingle();
            Container.BindInterfacesTo<LoopbackNetworkService>().AsSingle();
            Container.BindInterfacesAndSelfTo<LoopbackNetworkMessageService>().AsSingle();
            Container.Bind<TellaDor.Services.RemoteFile.IRemoteFileService>().To<TellaDor.Services.RemoteFile.RemoteFileService>().AsSingle();
            Container.BindInterfacesTo<GlobalAudioService>().FromNewComponentOnNewGameObject().AsSingle();
            Container.BindInterfacesTo<GlobalAudioStarter>().AsSingle();
            // ReplayFileManager is injected by its own class, with no interface.
            Container.Bind<ReplayFileManager>().AsSingle();
            Container.Bind<IInputMapService>().To<InputMapService>().AsSingle();
            Container.Bind<IFingerprintService>().To<FingerprintService>().AsSingle();
            Container.Bind<IHeadTrackingService>().To<HeadTrackingService>().AsSingle();
        }
    }
}
