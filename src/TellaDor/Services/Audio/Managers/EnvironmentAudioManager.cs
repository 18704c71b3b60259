/*
 * Drives weather and tunnel audio for the main vehicle. InitManager builds the weather switch
 * table and subscribes to environment configuration, camera ceiling and vehicle spawn events. It
 * then finishes setup at once, or later when the environment service reports ready.
 * OnEnvConfiguration picks a weather switch from the applied modifiers and the current intensity,
 * restarts the weather event or turns weather off, and starts or stops the aquaplaning event.
 * Entering a tunnel silences weather and sets the tunnel-in state; leaving it, and each completed
 * spawn, reapplies the current configuration and sets the tunnel-out state.
 */
using System.Collections.Generic;
using System.Linq;
using TellaDor.Services.AWSCamera;
using TellaDor.Services.EnvironmentService;
using TellaDor.Services.SceneryService;
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Audio.Managers
{
    public class EnvironmentAudioManager : BaseAudioManager
    {
        [Inject] private IEnvironmentService environmentService = default;
        [Inject] private IVehicleService vehicleService = default;
        [Inject] private ICoroutineService coroutineService = default;
        [Inject] private IAWSCameraService cameraService = default;
        [Inject] private ISceneryService _sceneryService = default;
        [Inject] private Configuration.IConfiguration _configuration;
        [Inject] private IContextService contextService = default;

        /// <summary>
        /// Maps each weather modifier to four switches indexed by the configured intensity; entry 0
        /// is None_ for every modifier.
        /// </summary>
        Dictionary<EnvironmentParams.TModifiers, List<AudioGroupID>> environmentSwitchs = null;
        /// <summary>
        /// Handle of the running weather event; a non-null aquaplaning handle below marks the
        /// aquaplaning event as already started.
        /// </summary>
        PlayingAudioId env = null;
        PlayingAudioId aquaplaning = null;
        /// <summary>
        /// True while the camera is under a roof; while it holds, configuration changes keep the
        /// weather off.
        /// </summary>
        private bool isInsideTunnel = false;
        private IVehicle vehicle;

        protected override void InitManager()
        {
            InitEnvironmentSwitchs();
            environmentService.OnEnvConfiguration += OnEnvConfiguration;
            cameraService.OnCeilingChanged += OnCeilingChanged;
            // A completed spawn counts as leaving any tunnel, so a vehicle respawned from inside
            // one gets its weather back.
            vehicleService.OnCompletedSpawn += OnExitTunnel;
            TransformUtils.AddChildAndResetItsLocalPositionAndRotation(vehicleService.MainVehicle.Model3D.transform, transform);
            vehicle = vehicleService.MainVehicle.Dynamics;


            if (environmentService.IsServiceReady)
            {
                // Passing null tells FinishInitialization there is no ready subscription to
                // remove.
                FinishInitialization(null);
            }
            else
            {
                environmentService.OnServiceReady += FinishInitialization;
            }
        }

        protected override void UpdateManager()
        {
            // Vehicle speed scaled from 0–100 km/h onto 0–1 for the aquaplaning parameter; for
            // example 50 km/h gives 0.5.
            var aquaplaningValue = MathUtils.Scale(vehicle.VehicleRigidbody.SpeedInKilometersPerHour(), 0, 100, 0, 1);

            SetValue(AudioConstants.Parameters.Aquaplaning, aquaplaningValue);
        }

        private void FinishInitialization(IService service)
        {
            if (service != null)
            {
                environmentService.OnServiceReady -= FinishInitialization;
            }
            OnEnvConfiguration(environmentService.EnvironmentConfig);
            // Starts in the tunnel-out state; a roofed camera later switches it through
            // OnCeilingChanged.
            SetState(AudioConstants.State.Tunnel_Out);
        }

        protected override void FinalizeManager()
        {
            StopEvent(ref env, true);
            PlayEvent(AudioConstants.Event.Weather_Off, gameObject);
            environmentService.OnEnvConfiguration -= OnEnvConfiguration;
            environmentSwitchs.Clear();
            environmentSwitchs = null;
            cameraService.OnCeilingChanged -= OnCeilingChanged;
            vehicleService.OnCompletedSpawn -= OnExitTunnel;
        }

        private void OnEnvConfiguration(IEnvironmentConfiguration environmentConfiguration)
        {
            // Weather is turned off when no modifier yields a switch at the current intensity, or
            // while inside a tunnel.
            AudioGroupID environmentSwitch = GetCurrentEnvironment();
            // OFF
            if (environmentSwitch == AudioConstants.Switch.None_ || isInsideTunnel)
            {
                PlayEvent(AudioConstants.Event.Weather_Off, gameObject);
            }
            // ON
            else
            {
                // The switch is set on this object before the new weather event starts, so that
                // event plays with it. The old event is stopped first so only one weather event is
                // tracked.
                SetSwitch(environmentSwitch, gameObject);
                StopEvent(ref env, true);
                env = PlayEvent(AudioConstants.Event.Weather_On, gameObject);
                SetValue(AudioConstants.Parameters.WeatherVolume, _configuration.ProductModel.WeatherVolume);
            }

            // Aquaplaning follows the presence of an AquaplaningModifier, independent of the
            // weather switch and of the tunnel.
            bool hasAquaplaning = environmentService.EnvironmentConfig.ModifiersApplied.Any((modifier) => modifier is AquaplaningModifier);
            // Starts only when no aquaplaning handle is held, so repeated configuration events do
            // not stack instances.
            if (hasAquaplaning && ObjectUtil.IsNull(aquaplaning))
            {
                aquaplaning = PlayEvent(AudioConstants.Event.Aquaplaning, gameObject);
            }
            else if (!hasAquaplaning)
            {
                StopEvent(ref aquaplaning, true);
            }
        }

        private void OnCeilingChanged(bool isRoofed)
        {
            if (isRoofed)
            {
                OnEnterTunnel();
            }
            else
            {
                OnExitTunnel();
            }
        }

        private void OnEnterTunnel()
        {
            isInsideTunnel = true;
            StopEvent(ref env, true);
            PlayEvent(AudioConstants.Event.Weather_Off, gameObject);
            SetState(AudioConstants.State.Tunnel_In);
        }

        private void OnExitTunnel()
        {
            isInsideTunnel = false;
            OnEnvConfiguration(environmentService.EnvironmentConfig);
            SetState(AudioConstants.State.Tunnel_Out);
        }

        private AudioGroupID GetCurrentEnvironment()
        {
            AudioGroupID respectiveAudioGroupId = AudioConstants.Switch.None_;
            foreach (IModifierEnvironment modifierType in environmentService.EnvironmentConfig.ModifiersApplied)
            {
                // Later modifiers overwrite earlier ones, so the last applied modifier with a
                // non-None_ switch wins. Example at intensity 2: RAINY then SNOW gives
                // Weather_Snow_Mid, while RAINY then FOG keeps Weather_Rain_Mid. A modifier type
                // not in the table, or an intensity outside 0–3, throws on lookup.
                var switchEnvironment = environmentSwitchs[modifierType.ModifierType][(int)environmentService.EnvironmentConfig.CurrentIntensity];

                if (switchEnvironment != AudioConstants.Switch.None_)
                {
                    respectiveAudioGroupId = environmentSwitchs[modifierType.ModifierType][(int)environmentService.EnvironmentConfig.CurrentIntensity];
                }
            }
            return respectiveAudioGroupId;
        }

        private void InitEnvironmentSwitchs()
        {
            environmentSwitchs = new Dictionary<EnvironmentParams.TModifiers, List<AudioGroupID>>();
            // One list instance is shared by every modifier that has no weather sound, so changing
            // it would affect all of those keys.
            var defaultList = new List<AudioGroupID>
            {
                AudioConstants.Switch.None_,
                AudioConstants.Switch.None_,
                AudioConstants.Switch.None_,
                AudioConstants.Switch.None_
            };
            environmentSwitchs.Add(EnvironmentParams.TModifiers.SUNNY, defaultList);
            environmentSwitchs.Add(EnvironmentParams.TModifiers.CLOUDY, defaultList);
            environmentSwitchs.Add(EnvironmentParams.TModifiers.RAINY, new List<AudioGroupID>{
                AudioConstants.Switch.None_,
                AudioConstants.Switch.Weather_Rain_Low,
                AudioConstants.Switch.Weather_Rain_Mid,
                AudioConstants.Switch.Weather_Rain_High});
            environmentSwitchs.Add(EnvironmentParams.TModifiers.ICY, defaultList);
            environmentSwitchs.Add(EnvironmentParams.TModifiers.HAIL, new List<AudioGroupID>
            {
                AudioConstants.Switch.None_,
                AudioConstants.Switch.Weather_Hail_Low,
                AudioConstants.Switch.Weather_Hail_Mid,
                AudioConstants.Switch.Weather_Hail_High
            });
            environmentSwitchs.Add(EnvironmentParams.TModifiers.FOG, defaultList);
            environmentSwitchs.Add(EnvironmentParams.TModifiers.WIND, defaultList);
            environmentSwitchs.Add(EnvironmentParams.TModifiers.AQUAPLANING, defaultList);
            environmentSwitchs.Add(EnvironmentParams.TModifiers.OIL, defaultList);
            environmentSwitchs.Add(EnvironmentParams.TModifiers.DEGRADED_ASPHALT, defaultList);
            environmentSwitchs.Add(EnvironmentParams.TModifiers.ICY_ADHERENCE, defaultList);
            environmentSwitchs.Add(EnvironmentParams.TModifiers.SNOW, new List<AudioGroupID>
            {
                AudioConstants.Switch.None_,
                AudioConstants.Switch.Weather_Snow_Low,
                AudioConstants.Switch.Weather_Snow_Mid,
                AudioConstants.Switch.Weather_Snow_High,
            });
            environmentSwitchs.Add(EnvironmentParams.TModifiers.NONE, defaultList);
            environmentSwitchs.Add(EnvironmentParams.TModifiers.DAYTIME, defaultList);
        }
    }
}
