/*
 * Connects the simulator's environment settings to the Enviro sky system. A configured quality
 * value picks the lite (0) or HD instance; daytime requests become an hour of day, and
 * weather/intensity requests are looked up in EnviroSkySetting and applied by name. After
 * Initialize, a coroutine waits for the weather prefabs, parents the sky, keeps weather particles
 * out of tagged zones and vehicle colliders, signals bridge readiness, then moves the effects
 * holder ahead of the vehicle each frame. The camera's ceiling signal drives the lightning flag
 * through the ceiling manager, while the vehicle's ceiling signal switches every weather effect
 * system on or off.
 */
using System.Collections.Generic;
using System.Linq;
using NorvoVia;
using Perception;
using TellaDor.Configuration;
using TellaDor.Services.EnvironmentService;
using TellaDor.Services.SceneryService;
using UnityEngine;
using VehicleDynamics;
using Zenject;
using TellaDor.SimulatorModes;

namespace TellaDor.Services.EnvironmentService
{
    public class EnviroSkyManager : EnvironmentBridgeManager
    {
        private ICoroutineService _coroutineService;
        private IVehicleService _vehicleService;
        private IAWSCameraService _cameraService;
        private ISimulatorModes _simulatorModes;
        private ICameraPerceptionController _cameraPerceptionController;
        private IOrchestrator _orchestrator;

        private EnviroSkyMgr _enviroSkyMgr;
        private EnviroSkyModifierManager _enviroSkyModifierManager;
        private EnviroSkyCeilingManager _enviroSkyCeilingManager;
        private EnviroSkySetting _enviroSkySetting;
        [Inject]
        public EnviroSkyManager(EnviroSkyMgr enviroSkyMgr, ICoroutineService coroutineService, IConfiguration configuration, IVehicleService vehicleService, ISimulatorModes simulatorModes, IAWSCameraService cameraService, IOrchestrator orchestrator) : base(configuration)
        {
            _enviroSkyMgr = enviroSkyMgr;
            _coroutineService = coroutineService;
            _configuration = configuration;
            _vehicleService = vehicleService;
            _simulatorModes = simulatorModes;
            _cameraService = cameraService;
            _orchestrator = orchestrator;
            // Convert.ToInt32 returns 0 for a null string and throws on non-numeric text; 0
            // selects the lite instance throughout this class and any other value selects the HD
            // one. The field is static, so the last constructed manager sets it for all.
            qualityEnviro = System.Convert.ToInt32(_configuration.GetStrValue("Configuration_EnviroQuality"));
            _enviroSkyModifierManager = new EnviroSkyModifierManager();
            _enviroSkyCeilingManager = new EnviroSkyCeilingManager();
            // The camera may already be ready at construction; in that case the handler is called
            // directly with a null service, otherwise it runs when the event fires.
            if (_cameraService.IsServiceReady)
            {
                OnCameraServiceReady(null);
            }
            else
            {
                _cameraService.OnServiceReady += OnCameraServiceReady;
            }

            _orchestrator.OnLoadComplete += OnLoadComplete;
        }

        /// <summary>
        /// Unsubscribes before acting so the activation runs once; it repeats the same lite/HD
        /// choice that Initialize makes.
        /// </summary>
        private void OnLoadComplete()
        {
            _orchestrator.OnLoadComplete -= OnLoadComplete;
            if (qualityEnviro.Equals(0))
            {
                _enviroSkyMgr.ActivateLWInstance();
            }
            else
            {
                _enviroSkyMgr.ActivateHDInstance();
            }
        }


        public override void Initialize(Transform transform)
        {
            base.Initialize(transform);
            _enviroSkySetting = _configuration.GetSetting<EnviroSkySetting>();

            // If no DAYTIME modifier is configured, GetModifier logs an error and yields null,
            // leaving _modifierEnvironment null; the cast also requires the stored modifier to be
            // a DaytimeModifier.
            _configuration.GetSetting<EnvironmentSetting>().GetModifier(EnvironmentParams.TModifiers.DAYTIME, out IModifierEnvironment modifierEnvironment);
            _modifierEnvironment = (DaytimeModifier)modifierEnvironment;
            if (qualityEnviro.Equals(0))
            {
                _enviroSkyMgr.ActivateLWInstance();
            }
            else
            {
                _enviroSkyMgr.ActivateHDInstance();
            }
            // Replaces the modifier manager created in the constructor; the ceiling manager stays
            // the one the camera reports ceiling changes to.
            _enviroSkyModifierManager = new EnviroSkyModifierManager();
            
            // In this class, SendBridgeReady and the position loop are reached only through
            // EnviroSkyReady, so they do not run without a coroutine service.
            if (ObjectUtil.IsNotNull(_coroutineService))
            {
                _coroutineService.StartCoroutine(this, EnviroSkyReady());
            }
        }

        public override void Dispose()
        {
            _cameraService.OnServiceReady -= OnCameraServiceReady;
            if (_vehicleService != null && _vehicleService.MainVehicle != null)
            {
                _vehicleService.MainVehicle.PerceptionController.OnCeilingChanged -= OnCeilingChanged;
            }

            // Clearing the flag is what ends UpdatePositionWithSpeed, because the loop checks it
            // every frame.
            doUpdatePosition = false;
            _coroutineService.StopCoroutine(this, UpdatePositionWithSpeed());

            // The camera's current controller is checked, but the handler is removed from the
            // controller stored in OnCameraServiceReady, which is the one it was added to.
            if (_cameraService.MainLogicCamera.PerceptionController == null)
            {
                return;
            }
            _cameraPerceptionController.OnCeilingChanged -= _enviroSkyCeilingManager.OnCeilingChanged;
        }

        /// <summary>
        /// Stores the controller so that Dispose detaches from the same object. With no controller,
        /// ceiling changes never reach the lightning flag.
        /// </summary>
        private void OnCameraServiceReady(IService service)
        {
            if (_cameraService.MainLogicCamera.PerceptionController == null)
            {
                return;
            }
            _cameraPerceptionController = _cameraService.MainLogicCamera.PerceptionController;
            _cameraPerceptionController.OnCeilingChanged += _enviroSkyCeilingManager.OnCeilingChanged;
        }

        protected override void OnSceneryServiceReady(IService service)
        {
        }

        public const string NoParticleZoneTag = "NO_WEATHER_PARTICLE_ZONE";

        private EnviroWeather enviroWeather;
        private DaytimeModifier _modifierEnvironment;
        
        /// <summary>
        /// This method waits for envirosky initialization and register all effects systems as child of vehicle
        /// </summary>
        private System.Collections.Generic.IEnumerator<float> EnviroSkyReady()
        {
            // In LW mode the weather comes from the lite instance; otherwise it comes from the
            // static EnviroSkyMgr.instance.
            enviroWeather = _enviroSkyMgr.currentEnviroSkyVersion.Equals(EnviroSkyMgr.EnviroSkyVersion.LW)
                ? _enviroSkyMgr.enviroLWInstance.Weather
                : EnviroSkyMgr.instance.Weather;

            // Polls once per frame until at least one weather prefab exists, since the setup below
            // needs their effect systems. The loop does not end if none ever appear.
            while (enviroWeather.WeatherPrefabs.Count == 0)
            {
                yield return CoroutineUtils.WaitForTheNextFrame();
            }

            // SetParent must run before the position loop starts because it sets the static
            // _transform that the loop moves.
            SetParent(TransformParent);
            SetNoWeatherParticles();
            SetVehicleColliders();
            SendBridgeReady();

            // The position loop starts only on this branch; if the vehicle service becomes ready
            // later, OnVehicleServiceReady only hooks the ceiling event.
            if (_vehicleService.IsServiceReady)
            {
                doUpdatePosition = true;
                _coroutineService.StartCoroutine(this, UpdatePositionWithSpeed());

                VehicleServiceReady();
            }
            else
            {
                _vehicleService.OnServiceReady += OnVehicleServiceReady;
            }
        }

        private void OnVehicleServiceReady(IService service)
        {
            _vehicleService.OnServiceReady -= OnVehicleServiceReady;
            VehicleServiceReady();
        }


        /// <summary>
        /// Without a perception controller the vehicle's ceiling signal is not hooked, and the
        /// effect systems stay as they are.
        /// </summary>
        private void VehicleServiceReady()
        {
            if (_vehicleService.MainVehicle.PerceptionController == null)
            {
                return;
            }
            _vehicleService.MainVehicle.PerceptionController.OnCeilingChanged += OnCeilingChanged;
        }

        /// <summary>
        /// Under a ceiling, every effect system of every weather prefab is deactivated (for
        /// example, isCeiling true calls SetActive(false)). Leaving the ceiling reactivates them
        /// all, whatever the current weather.
        /// </summary>
        private void OnCeilingChanged(bool isCeiling)
        {
            foreach (var weatherPrefab in enviroWeather.WeatherPrefabs)
            {
                foreach (var system in weatherPrefab.effectSystems)
                {
                    system.gameObject.SetActive(!isCeiling);
                }
            }
        }


        /// <summary>
        /// Static: read by the static SetParent and shared by every instance.
        /// </summary>
        private static int qualityEnviro;

        /// <summary>
        /// The VFX child of the active sky's effects holder, which UpdatePositionWithSpeed moves
        /// forward.
        /// </summary>
        private static Transform _transform;

        /// <summary>
        /// The trigger slot where the next AddNoWeatherParticles call starts writing.
        /// </summary>
        private int _colliderSize = 0;
        private float _particleLifetime;
        /// <summary>
        /// Reparents the global Enviro manager object under the given transform, then finds the VFX
        /// child in the lite or full sky according to qualityEnviro.
        /// </summary>
        private static void SetParent(Transform transform)
        {
            EnviroSkyMgr.instance.gameObject.transform.SetParent(transform);
            _transform = qualityEnviro.Equals(0) ? TransformUtils.FindChildByName(EnviroSkyLite.instance.EffectsHolder.transform, "VFX") : TransformUtils.FindChildByName(EnviroSky.instance.EffectsHolder.transform, "VFX");
        }

        /// <summary>
        /// Daytime is applied before weather.
        /// </summary>
        public void Apply(EnvironmentParams.TDaytime daytime, EnvironmentParams.TWeather weather, EnvironmentParams.TIntensity intensity)
        {
            Apply(daytime);
            Apply(weather, intensity);
        }

        /// <summary>
        /// Throws if the daytime has no dictionary entry; _modifierEnvironment is only set in
        /// Initialize, so Initialize must run first.
        /// </summary>
        public override void Apply(EnvironmentParams.TDaytime daytime)
        {
            // This value is passed directly as the time of day.
            float hour = _modifierEnvironment.Dictionary[daytime].DaytimeHour;

            if (qualityEnviro.Equals(0))
            {
                EnviroSkyLite.instance.SetInternalTimeOfDay(hour);
            }
            else
            {
                EnviroSky.instance.SetInternalTimeOfDay(hour);
            }
        }
        
        /// <summary>
        /// Before the bridge reports ready, the request is dropped with a warning rather than
        /// queued.
        /// </summary>
        public override void Apply(EnvironmentParams.TWeather weather, EnvironmentParams.TIntensity intensity)
        {
            if (!IsBridgeReady)
            {
                Debug.LogWarning("El enviroSky aun no se ha inicializado. ");
                return;
            }

            var key = new WeatherIntensityKey(weather, intensity);
            
            // The new key matches a stored key by weather and intensity through the setting's
            // comparer. The ceiling manager adjusts the preset's lightning flag before the weather
            // is changed by name, and the particle lifetime used for position tracking is
            // refreshed afterwards.
            if (_enviroSkySetting.Setting.TryGetValue(key, out EnviroSkyModifier preset))
            {
                _enviroSkyCeilingManager.CheckCeiling(preset.WeatherPreset);
                _enviroSkyModifierManager.Apply(preset);
                GetParticles(preset);
            }
            else
            {
                Debug.LogError(
                    $"No se ha encontrado definido el preset de enviroSky para la siguiente configuración {weather} {intensity}");
            }
        }

        private void SetNoWeatherParticles()
        {
            var colliders = GameObject.FindGameObjectsWithTag(NoParticleZoneTag)
                .Select(gameObject => gameObject.GetComponent<Collider>()).ToList();
            AddNoWeatherParticles(colliders);
        }

        /// <summary>
        /// Vehicle colliders are skipped in replay and training-manager modes and with
        /// ComponentBasedVehicleService. Otherwise the main vehicle's solid colliders are added,
        /// minus any whose name contains Wiper.
        /// </summary>
        private void SetVehicleColliders()
        {
            if (_simulatorModes.IsReplayMode() || _simulatorModes.IsTrainingManagerMode())
            {
                return;
            }

            if (_vehicleService is ComponentBasedVehicleService)
            {
                return;
            }
            
            var colliders = _vehicleService.MainVehicle.Dynamics.VehicleBase.cachedTransform.GetSolidColliders().Where(collider => !collider.name.Contains("Wiper")).ToList();

            AddNoWeatherParticles(colliders);

        }

        /// <summary>
        /// Writes the colliders into the trigger module of every effect system, starting at slot
        /// _colliderSize and stopping at slot 6. Example: 2 zone colliders fill slots 0–1 and set
        /// _colliderSize to 2; 5 vehicle colliders then fill slots 2–5, and the fifth is dropped.
        /// </summary>
        private void AddNoWeatherParticles(List<Collider> colliders)
        {
            foreach (var weatherPrefab in enviroWeather.WeatherPrefabs)
            {
                foreach (var effectSystem in weatherPrefab.effectSystems)
                {
                    var trigger = effectSystem.trigger;
                    for (var i = 0; i < colliders.Count; i++)
                    {
                        if ((_colliderSize + i) >= 6)
                        {
                            break;
                        }
                        trigger.SetCollider(i+_colliderSize, colliders[i]);
                        trigger.enabled = true;
                    }
                }
            }
            // Set to this call's count, not added to the previous one.
            _colliderSize = colliders.Count;
        }

        /// <summary>
        /// Takes the constant start lifetime of the first ParticleSystem under the first effect's
        /// prefab. With no effects, or no prefab, the previous lifetime is kept.
        /// </summary>
        private void GetParticles(EnviroSkyModifier preset)
        {
            List<EnviroWeatherEffects> effectSystems = preset.WeatherPreset.effectSystems;
            if (effectSystems.Any() && ObjectUtil.IsNotNull(effectSystems[0].prefab))
            {
                _particleLifetime = effectSystems[0].prefab.GetComponentInChildren<ParticleSystem>().main.startLifetime.constant;
            }
        }

        private bool doUpdatePosition;
        /// <summary>
        /// Each frame, places the VFX holder ahead of the vehicle by the distance it covers in one
        /// particle lifetime. For example, 20 m/s × 1.5 s puts it 30 units along the vehicle's
        /// Forward vector, in the parent's local space.
        /// </summary>
        private System.Collections.Generic.IEnumerator<float> UpdatePositionWithSpeed()
        {
            while (doUpdatePosition)
            {
                var distance = _vehicleService.MainVehicle.Dynamics.VehicleRigidbody.SpeedInMeterPerSecond()*_particleLifetime;
                _transform.localPosition = Vector3.zero + distance*_vehicleService.MainVehicle.Dynamics.VehicleTransform.Forward;
                yield return CoroutineUtils.WaitForTheNextFrame();
            }
        }
    }
}
