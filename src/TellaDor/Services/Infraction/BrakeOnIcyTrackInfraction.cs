/*
 * Detects braking harder than a set fraction above a minimum speed on an unroofed stretch, but
 * only while the configured weather is icy. Inject disables the component. Init subscribes to
 * configuration changes and reads the current weather. The vehicle-ready callback then fetches
 * input and rigidbody, creates the edge filter and enables Update. Update feeds the braking
 * condition to the filter each frame. Its OnHigh raises the infraction event, and IsInfringing
 * reports its RawSignal.
 */
using TellaDor.Services.EnvironmentService;
using UnityEngine;
using VehicleDynamics;
using Zenject;
using static TellaDor.Services.EnvironmentService.EnvironmentParams;

namespace TellaDor.Services.Infraction
{
    public class BrakeOnIcyTrackInfraction : InfractionMonobehaviour
    {
        [Range(0, 1)]
        [SerializeField]
        private float _icyTrackBrakePercent = .3f;
        [SerializeField]
        private float _minRequiredSpeed = 20;
        private IEnvironmentService _environmentService;
        private IVehicleService _vehicleService;
        private FilteredSignalEdge _flankedBrakingOnIcyTrack;
        private IVehicleInput _vehicleInput;
        private bool _icyEnabled;
        private IVehicleRigidbody _vehicleRigidbody;
        private Perception.IVehiclePerceptionController _vehiclePerception;

        [Inject]
        private void Inject(IVehicleService vehicleService, IEnvironmentService environmentService)
        {
            // Update must not run before OnVehicleReady supplies the input, rigidbody and filter
            // it reads.
            enabled = false;
            _environmentService = environmentService;
            _vehicleService = vehicleService;
        }

        public override bool IsInfringing()
        {
            return _flankedBrakingOnIcyTrack != null && _flankedBrakingOnIcyTrack.RawSignal;
        }

        public override void Init()
        {
            _vehiclePerception = _vehicleService.MainVehicle.PerceptionController;
            _vehicleService.SubscribeVehicleReady(OnVehicleReady);
            _environmentService.OnEnvConfiguration += EnviroConfigHandler;
            // Applies the weather already configured, so the flag is correct before any change
            // event.
            EnviroConfigHandler(_environmentService.EnvironmentConfig);
        }

        void EnviroConfigHandler(IEnvironmentConfiguration environmentconfiguration)
        {
            // Any weather other than ICY clears the flag, and Update then returns early without
            // feeding the filter.
            _icyEnabled = environmentconfiguration.CurrentWeather == TWeather.ICY;
        }

        void Update()
        {
            if (!_initialized || !_icyEnabled) return;
            // Example: a brake input of 0.4 (over 0.3) at 25 km/h (over 20) with no roof overhead
            // is true. The same braking at 15 km/h is false.
            bool brakingOnIcyTrack = (_vehicleInput.Brake() > _icyTrackBrakePercent)
                                    && _vehicleRigidbody.SpeedInKilometersPerHour() > _minRequiredSpeed && !_vehiclePerception.IsRoofed;
            _flankedBrakingOnIcyTrack.Update(brakingOnIcyTrack);
        }

        private void OnVehicleReady()
        {
            _vehicleInput = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IVehicleInput>();
            _vehicleRigidbody = _vehicleService.MainVehicle.Dynamics.VehicleRigidbody;
            _flankedBrakingOnIcyTrack = new FilteredSignalEdge();
            _flankedBrakingOnIcyTrack.OnHigh += OnBrakingDetected;
            enabled = true;
            // Set here rather than in Init, so Dispose unsubscribes only once the filter has been
            // created.
            _initialized = true;
        }

        private void OnBrakingDetected()
        {
            FireInfractionEvent();
        }

        public override void Dispose()
        {
            if (_initialized)
            {
                _flankedBrakingOnIcyTrack.OnHigh -= OnBrakingDetected;
                _environmentService.OnEnvConfiguration -= EnviroConfigHandler;
            }
            base.Dispose();
        }
    }
}
