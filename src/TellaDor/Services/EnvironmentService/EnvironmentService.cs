/*
 * Keeps one environment configuration that startup, the two change methods and messages from the
 * host all write, and each of those paths ends in Apply. Apply rebuilds the applied modifiers,
 * records the parameters, pushes the state to ready bridges, raises OnEnvConfiguration and, on the
 * host, broadcasts it. Bridges that become ready later get the current state through
 * OnBridgeReady. A non-host station registers its message handler at startup, and finalization
 * unregisters it and disposes the bridges.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TellaDor.Exceptions;
using TellaDor.Services.Network.Messages;
using UnityEngine;
using Zenject;

namespace TellaDor.Services.EnvironmentService
{
    /// <summary>
    /// Takes the weather, daytime and modifier events from the exercise parameters ("DAYTIME",
    /// "WEATHER", "WEATHER_INTENSITY", "WIND_INTENSITY", "WIND_DIRECTION" and "MODIFIERS", a
    /// comma-separated list of events) and has its modifier managers apply them, and its bridges
    /// take them to the scene's systems (the sky) that follow the main vehicle; every change applies
    /// them again, is kept in the context's parameters in force (which a station that joins
    /// later is given) and is announced, by the simulator hosting the session to the
    /// instructor's stations too, whose environment takes it.
    /// </summary>
    public class EnvironmentService : MonoService, IEnvironmentService
    {
        /// <summary>
        /// Defaults stay in force when a parameter is missing or does not parse: day, sunny, no
        /// intensity, north wind, no wind.
        /// </summary>
        private class Configuration : IEnvironmentConfiguration
        {
            public EnvironmentParams.TDaytime CurrentDaytime { get; set; } = EnvironmentParams.TDaytime.DAY;

            public EnvironmentParams.TWeather CurrentWeather { get; set; } = EnvironmentParams.TWeather.SUNNY;

            public EnvironmentParams.TIntensity CurrentIntensity { get; set; } = EnvironmentParams.TIntensity.NONE;

            public EnvironmentParams.TDirection CurrentDirectionWind { get; set; } = EnvironmentParams.TDirection.NORTH;

            public EnvironmentParams.TIntensity CurrentIntensityWind { get; set; } = EnvironmentParams.TIntensity.NONE;

            public Dictionary<EnvironmentParams.TModifier, bool> CurrentModifierEventsState { get; } = new Dictionary<EnvironmentParams.TModifier, bool>();

            public IEnumerable<IModifierEnvironment> ModifiersApplied => Applied;

            /// <summary>
            /// Cleared and refilled by every Apply; others see it only as the read-only
            /// enumeration.
            /// </summary>
            public List<IModifierEnvironment> Applied { get; } = new List<IModifierEnvironment>();
        }

        private readonly Configuration _configuration = new Configuration();

        [Inject]
        private List<IModifiersManager> _modifiersManagers = default;

        [Inject]
        private IContextService _contextService = default;

        /// <summary>
        /// Starts empty, so the bridge loops run over nothing unless a list is injected.
        /// </summary>
        [InjectOptional]
        private List<IEnvironmentBridgeManager> _bridges = new List<IEnvironmentBridgeManager>();

        [Inject]
        private VehicleDynamics.IVehicleService _vehicleService = default;

        [Inject]
        private INetworkService _networkService = default;

        [Inject]
        private INetworkMessageService _networkMessageService = default;

        /// <summary>
        /// Set only on a non-host station.
        /// </summary>
        private NetworkMessageID _configurationHandler;

        public IEnvironmentConfiguration EnvironmentConfig => _configuration;

        public event Action<IEnvironmentConfiguration> OnEnvConfiguration;

        public override event ServiceReady OnServiceReady;

        public override event ServiceInitializationFailed OnServiceFailed;

        /// <summary>
        /// Reads the parameters before Apply, so the first Apply already uses them. Bridges are
        /// initialized after it, and the ones not yet ready then get the state through
        /// OnBridgeReady.
        /// </summary>
        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            // A second initialization reports failure and changes nothing.
            if (CheckInstance())
            {
                OnServiceFailed?.Invoke(this, ServiceId.SmkService, SmkErrors.CommonErrorCodes.ServiceInitializedTwice, string.Format("Service {0} initialized twice", ServiceName));
                return;
            }
            var parameters = _contextService.OriginalExerciseParameteres;
            _configuration.CurrentDaytime = Read(parameters, "DAYTIME", _configuration.CurrentDaytime);
            _configuration.CurrentWeather = Read(parameters, "WEATHER", _configuration.CurrentWeather);
            // Read after the weather because the allowed intensities depend on it: SUNNY with HIGH
            // becomes NONE.
            _configuration.CurrentIntensity = Intensity(_configuration.CurrentWeather, Read(parameters, "WEATHER_INTENSITY", _configuration.CurrentIntensity));
            _configuration.CurrentIntensityWind = Read(parameters, "WIND_INTENSITY", _configuration.CurrentIntensityWind);
            _configuration.CurrentDirectionWind = Read(parameters, "WIND_DIRECTION", _configuration.CurrentDirectionWind);
            if (parameters.TryGetValue("MODIFIERS", out string modifiers))
            {
                // "AQUAPLANING,,DEGRADED_ASPHALT" gives two names, since the empty piece is
                // dropped. Unknown names are logged and skipped, and listed names are only ever
                // set to true here.
                foreach (var name in modifiers.Split(',', StringSplitOptions.RemoveEmptyEntries))
                {
                    if (TryParse(name, out EnvironmentParams.TModifier modifier))
                    {
                        _configuration.CurrentModifierEventsState[modifier] = true;
                    }
                }
            }
            // Only non-host stations listen; the host is the one that sends.
            if (!_networkService.IsHost())
            {
                _configurationHandler = _networkMessageService.RegisterClientMessageHandler<EnvironmentConfigurationNetMessage>(NetMessageType.ENVIRONMENT_CONFIGURATION, Take);
            }
            Apply();
            foreach (var bridge in _bridges)
            {
                // Subscribed before Initialize so a bridge that becomes ready inside Initialize
                // still gets the current state.
                bridge.OnBridgeReady += ApplyTo;
                bridge.Initialize(_vehicleService.MainVehicle.Model3D.transform);
            }
            IsServiceReady = true;
            OnServiceReady?.Invoke(this);
        }

        public void OnExerciseEndInScene()
        {
        }

        public void FinalizeInScene()
        {
            IsServiceReady = false;
            _networkMessageService.UnRegisterClientMessageHandler(_configurationHandler);
            foreach (var bridge in _bridges)
            {
                bridge.OnBridgeReady -= ApplyTo;
                bridge.Dispose();
            }
        }

        public void ChangeDaytime(EnvironmentParams.TDaytime daytime)
        {
            _configuration.CurrentDaytime = daytime;
            Apply();
        }

        /// <summary>
        /// The intensity is coerced as at startup, then everything is applied again.
        /// </summary>
        public void ChangeWeather(EnvironmentParams.TWeather weather, EnvironmentParams.TIntensity intensity)
        {
            _configuration.CurrentWeather = weather;
            _configuration.CurrentIntensity = Intensity(weather, intensity);
            Apply();
        }

        /// <summary>
        /// A weather without intensities takes NONE, one with them its first when asked for another.
        /// </summary>
        private static EnvironmentParams.TIntensity Intensity(EnvironmentParams.TWeather weather, EnvironmentParams.TIntensity intensity)
        {
            // A weather missing from EnvironmentConditions throws here.
            var allowed = EnvironmentConditions.IntensityDefault[weather];
            return allowed.Contains(intensity) ? intensity : allowed[0];
        }

        private void Apply()
        {
            // Rebuilt from scratch: each manager decides from the current configuration whether it
            // applies, and each applied one yields a new modifier.
            _configuration.Applied.Clear();
            _configuration.Applied.AddRange(_modifiersManagers.Where(m => m.IsApplied(_configuration)).Select(m => m.CreateModifier()));
            Debug.Log($"Environment: {_configuration.CurrentDaytime} {_configuration.CurrentWeather} {_configuration.CurrentIntensity}, modifiers {string.Join(",", _configuration.Applied.Select(m => m.ConfigurationId))}");
            // Only daytime, weather and intensity are recorded here; wind and modifier states are
            // not written.
            _contextService.ModifiedExerciseParameteres["DAYTIME"] = _configuration.CurrentDaytime.ToString();
            _contextService.ModifiedExerciseParameteres["WEATHER"] = _configuration.CurrentWeather.ToString();
            _contextService.ModifiedExerciseParameteres["WEATHER_INTENSITY"] = _configuration.CurrentIntensity.ToString();
            // Bridges not yet ready are skipped here and caught up when they raise OnBridgeReady.
            _bridges.Where(b => b.IsBridgeReady).ToList().ForEach(ApplyTo);
            OnEnvConfiguration?.Invoke(_configuration);
            // Only the host broadcasts, so a station applying a received configuration does not
            // send it back.
            if (_networkService.IsHost())
            {
                _networkMessageService.ServerSendMessageToOthers(NetMessageType.ENVIRONMENT_CONFIGURATION, new EnvironmentConfigurationNetMessage(_configuration));
            }
        }

        /// <summary>
        /// The environment the simulator hosting the session tells.
        /// </summary>
        private void Take(BaseNetMessage message)
        {
            // The handler is registered for this message type only.
            var told = (EnvironmentConfigurationNetMessage)message;
            _configuration.CurrentDaytime = told.Daytime;
            _configuration.CurrentWeather = told.Weather;
            _configuration.CurrentIntensity = told.Intensity;
            _configuration.CurrentDirectionWind = told.DirectionWind;
            _configuration.CurrentIntensityWind = told.IntensityWind;
            // Merged, not replaced: modifiers the message leaves out keep their state.
            foreach (var modifier in told.CurrentModifierEventsState)
            {
                _configuration.CurrentModifierEventsState[modifier.Key] = modifier.Value;
            }
            Apply();
        }

        /// <summary>
        /// Daytime goes first, then weather with intensity; wind is not passed to bridges.
        /// </summary>
        private void ApplyTo(IEnvironmentBridgeManager bridge)
        {
            bridge.Apply(_configuration.CurrentDaytime);
            bridge.Apply(_configuration.CurrentWeather, _configuration.CurrentIntensity);
        }

        /// <summary>
        /// Falls back to the given value when the key is absent or the text does not parse; " rainy
        /// " reads as RAINY.
        /// </summary>
        private static T Read<T>(Dictionary<string, string> parameters, string key, T value) where T : struct
        {
            return parameters.TryGetValue(key, out string text) && TryParse(text, out T parsed) ? parsed : value;
        }

        private static bool TryParse<T>(string text, out T value) where T : struct
        {
            // Trimmed and matched ignoring case. IsDefined rejects numeric text that Enum.TryParse
            // accepts but that matches no member.
            if (Enum.TryParse(text.Trim(), true, out value) && Enum.IsDefined(typeof(T), value))
            {
                return true;
            }
            // Callers keep their fallback; the bad text is only logged.
            Debug.LogError($"EnvironmentService: unknown {typeof(T).Name} {text}");
            return false;
        }
    }
}
