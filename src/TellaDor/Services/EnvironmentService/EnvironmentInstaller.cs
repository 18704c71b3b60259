/*
 * Zenject installer that chooses and binds the environment service for a scene. The full path
 * binds an environment service (training-manager or normal prefab), bridge managers for the
 * default environment, Enviro sky, post-processing and shadows, thirteen modifier managers, and
 * the Settings instance. The debug path binds only a debug service and components. The choice
 * comes from the inspector setting, overridden by the exercise's SCENARIO parameter when present,
 * and the physics environment service with its ground-material factory is bound either way.
 */
using System;
using System.Linq;
using TellaDor.Configuration;
using TellaDor.Services.EnvironmentService;
using TellaDor.Services.Recording.Storage;
using TellaDor.Services.SceneryService;
using TellaDor.Services.VR;
using TellaDor.SimulatorModes;
using UnityEngine;
using VehicleDynamics;
using Zenject;
using ZenjectSignalsAndTriggers;
using Edy3rdPartyStudio.Software.Lib;
using TellaDor.Services.EnvironmentService.PostProcessing;
using TellaDor.Services.EnvironmentService.Shadow;

namespace TellaDor.Services.EnvironmentService
{
    public class EnvironmentInstaller : SMKMonoInstaller
    {
        [Inject]
        private IGlobalVRService _globalVrService;
        [Inject]
        private IConfiguration _configuration;
        [Inject]
        private IContextService _contextService;

        /// <summary>
        /// Environment services are installed before the physics environment; the physics bindings
        /// do not depend on which environment type was chosen.
        /// </summary>
        public override void InstallBindings()
        {
            InstallService();
            InstallPhysicEnvironment();
        }

        /// <summary>
        /// Inspector-edited prefabs and flags; environmentType and hasDeformableSurface can be
        /// overwritten at install time.
        /// </summary>
        [Serializable]
        public class Settings
        {
            public GameObject _enviroSky;
            public GameObject _enviroSkyVR;
            public GameObject _envEvents;
            public GameObject _deformableSurface;
            public bool hasDeformableSurface;
            /// <summary>
            /// Defaults to Unity, the first enum member, unless set in the inspector or by the
            /// SCENARIO parameter.
            /// </summary>
            public EnvironmentType environmentType;
            [Tooltip("This prefab will be instantiated only if Prefab Environment is selected")]
            public GameObject environmentService;
            
            [Tooltip("This prefab will be instantiated only if Prefab Environment is selected")]
            public GameObject debugEnvironmentService;
            public GameObject tmEnvironmentService;
            public PhysicEnvironmentService physicEnvironmentServicePrefab;
            public ExtendedGroundMaterialManager extendedGroundManagerPrefab;
            public enum EnvironmentType
            {
                Unity,
                DebugUnity
            }
        }

        public Settings environmentSettings = new Settings();

        private GameObject ManagerPrefab
        {
            get
            {
                return environmentSettings.environmentService;
            }
        }
        private GameObject DebugManagerPrefab
        {
            get { return environmentSettings.debugEnvironmentService; } 
        }
        
        private GameObject tmManagerPrefab
        {
            get
            {
                return environmentSettings.tmEnvironmentService;
            }
        }

        private void InstallService()
        {
            
            // When the exercise names a SCENARIO, its value must match an entry in the parameter
            // database, since First throws otherwise. A DebugEnvironment of "0" selects Unity, any
            // other non-null value selects DebugUnity, and null keeps the inspector choice.
            if(_contextService.OriginalExerciseParameteres.TryGetValue("SCENARIO",out string scene))
            {
                var param = _configuration.OriginalSimParametersDB
                    .GetParamByID("SCENARIO").Values.First(x => x.Value.Equals(scene));
                if(ObjectUtil.IsNotNull(param.DebugEnvironment))
                {
                    environmentSettings.environmentType = param.DebugEnvironment.Equals("0") 
                        ? Settings.EnvironmentType.Unity 
                        : Settings.EnvironmentType.DebugUnity;
                }
            }
            
           // Both enum members are handled, so exactly one environment service is installed.
           switch (environmentSettings.environmentType)
            {
                case Settings.EnvironmentType.Unity:
                    InstallEnvironmentService();
                    break;
                case Settings.EnvironmentType.DebugUnity:
                    InstallDebugEnvironmentService();
                    break;
            } 
        }

        private void InstallEnvironmentService()
        {
            // Training-manager mode uses its own service prefab; the bridge and modifier managers
            // below are bound in both cases.
            if (SimMode.IsTrainingManagerMode())
            {
                Container.BindAllInterfaces<TMEnvironmentService>().To<TMEnvironmentService>()
                    .FromPrefab(tmManagerPrefab).AsSingle();
            }
            else
            {
                Container.BindAllInterfaces<EnvironmentService>().To<EnvironmentService>().FromPrefab(ManagerPrefab)
                    .AsSingle();
            }

            Container.Bind<IEnvironmentComponents>().To<EnvironmentComponents>().AsSingle();

            // Several bindings share the IEnvironmentBridgeManager contract, and WhenInjectedInto
            // limits each one to IEnvironmentService consumers.
            Container.Bind<IEnvironmentBridgeManager>().To<EnvironmentManager>().AsSingle()
                .WhenInjectedInto<IEnvironmentService>();

            Container.Bind<IEnvironmentBridgeManager>().To<EnviroSkyManager>().AsSingle()
                .WhenInjectedInto<IEnvironmentService>();
            // The VR prefab replaces the desktop one for both sky bindings, and both bindings
            // resolve only for EnviroSkyManager.
            if (!_globalVrService.IsVR())
            {
                Container.Bind<EnviroSkyMgr>().FromPrefab(environmentSettings._enviroSky).AsSingle()
                    .WhenInjectedInto<EnviroSkyManager>();
                Container.Bind<EnviroSky>().FromPrefab(environmentSettings._enviroSky).AsSingle()
                    .WhenInjectedInto<EnviroSkyManager>();
            }
            else
            {
                Container.Bind<EnviroSkyMgr>().FromPrefab(environmentSettings._enviroSkyVR).AsSingle()
                    .WhenInjectedInto<EnviroSkyManager>();
                Container.Bind<EnviroSky>().FromPrefab(environmentSettings._enviroSkyVR).AsSingle()
                    .WhenInjectedInto<EnviroSkyManager>();
            }

            Container.Bind<IEnvironmentBridgeManager>().To<PostProcessingManager>().AsSingle()
                .WhenInjectedInto<IEnvironmentService>();

            Container.Bind<IEnvironmentBridgeManager>().To<ShadowManager>().AsSingle()
                .WhenInjectedInto<IEnvironmentService>();
            // ShadowManager is also exposed as IShadowManager, with no consumer restriction.
            Container.Bind<IShadowManager>().To<ShadowManager>().AsSingle();

            BindManagers();
            // The product model's flag overwrites the inspector value before the settings object
            // is bound for injection.
            environmentSettings.hasDeformableSurface = Configuration.ProductModel.HasDeformableSurface;
            Container.BindInstance(environmentSettings);
        }

        /// <summary>
        /// Each manager is bound singly on the shared IModifiersManager contract and only reaches
        /// IEnvironmentService consumers.
        /// </summary>
        private void BindManagers()
        {
            Container.Bind<IModifiersManager>().To<SunnyManager>().AsSingle().WhenInjectedInto<IEnvironmentService>();
            Container.Bind<IModifiersManager>().To<CloudyManager>().AsSingle().WhenInjectedInto<IEnvironmentService>();
            Container.Bind<IModifiersManager>().To<AquaplaningManager>().AsSingle().WhenInjectedInto<IEnvironmentService>();
            Container.Bind<IModifiersManager>().To<DegradedAsphaltManager>().AsSingle().WhenInjectedInto<IEnvironmentService>();
            Container.Bind<IModifiersManager>().To<FogManager>().AsSingle().WhenInjectedInto<IEnvironmentService>();
            Container.Bind<IModifiersManager>().To<HailManager>().AsSingle().WhenInjectedInto<IEnvironmentService>();
            Container.Bind<IModifiersManager>().To<IcyManager>().AsSingle().WhenInjectedInto<IEnvironmentService>();
            Container.Bind<IModifiersManager>().To<OilManager>().AsSingle().WhenInjectedInto<IEnvironmentService>();
            Container.Bind<IModifiersManager>().To<RainyManager>().AsSingle().WhenInjectedInto<IEnvironmentService>();
            Container.Bind<IModifiersManager>().To<SnowManager>().AsSingle().WhenInjectedInto<IEnvironmentService>();
            Container.Bind<IModifiersManager>().To<WindManager>().AsSingle().WhenInjectedInto<IEnvironmentService>();
            Container.Bind<IModifiersManager>().To<DaytimeManager>().AsSingle().WhenInjectedInto<IEnvironmentService>();
            Container.Bind<IModifiersManager>().To<IcyAdherenceManager>().AsSingle().WhenInjectedInto<IEnvironmentService>();

        }
        
        /// <summary>
        /// The debug path binds only its service and components: no bridge managers, modifier
        /// managers, Enviro prefabs or Settings instance.
        /// </summary>
        private void InstallDebugEnvironmentService()
        {
            Container.BindAllInterfaces<DebugEnvironmentService>().To<DebugEnvironmentService>()
                .FromPrefab(DebugManagerPrefab).AsSingle();
                Container.Bind<IEnvironmentComponents>().To<DebugEnvironmentComponents>().AsSingle();
        }

        /// <summary>
        /// The ground factory builds ExtendedGroundMaterialManager instances from the prefab's game
        /// object and can be injected only into PhysicEnvironmentService.
        /// </summary>
        private void InstallPhysicEnvironment()
        {
            Debug.Log("Installing PhysicEnvironmentService");
            Container.BindAllInterfaces<PhysicEnvironmentService>().To<PhysicEnvironmentService>().FromPrefab(environmentSettings.physicEnvironmentServicePrefab).AsSingle();
            Container.BindFactory<ExtendedGroundMaterialManager, PhysicEnvironmentService.GroundFactory>().FromPrefab(environmentSettings.extendedGroundManagerPrefab.gameObject).WhenInjectedInto<PhysicEnvironmentService>();
        }
    }
}
