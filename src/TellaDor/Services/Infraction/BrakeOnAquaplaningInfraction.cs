/*
 * Detects braking harder than a set fraction above a minimum speed on an unroofed stretch, but
 * only while the active environment configuration applies an aquaplaning modifier. Setup runs in
 * two stages. Inject disables the component. Init subscribes to configuration changes and
 * evaluates the current configuration. The vehicle-ready callback then fetches input and
 * rigidbody, builds the edge filter and enables Update. Each frame the condition is fed to the
 * filter, whose OnHigh raises the infraction event.
 */
using TellaDor.Services.EnvironmentService;
using System.Linq;
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Infraction
{
    public class BrakeOnAquaplaningInfraction : InfractionMonobehaviour
    {
        [SerializeField, Range(0, 1)]
        private float _aquaplaningBrakePercent = .3f;
        [SerializeField]
        private float _minRequiredSpeed = 20;
        private IEnvironmentService _environmentService;
        private IVehicleService _vehicleService;
        private FilteredSignalEdge _flankedBrakingOnAquaplaning;
        private IVehicleInput _vehicleInput;
        private bool _aquaplaningEnabled;
        private IVehicleRigidbody _vehicleRigidbody;
        private Perception.IVehiclePerceptionController _vehiclePerception;

        [Inject]
        private void Inject(IVehicleService vehicleService, IEnvironmentService environmentService)
        {
            // Keeps Update from running before OnVehicleReady has set the input, rigidbody and
            // filter that it dereferences.
            enabled = false;
            _environmentService = environmentService;
            _vehicleService = vehicleService;
        }

        public override bool IsInfringing()
        {
            return _flankedBrakingOnAquaplaning != null && _flankedBrakingOnAquaplaning.RawSignal;
        }

        public override void Init()
        {
            _vehiclePerception = _vehicleService.MainVehicle.PerceptionController;
            _vehicleService.SubscribeVehicleReady(OnVehicleReady);
            _environmentService.OnEnvConfiguration += EnviroConfigHandler;
            // Evaluates the configuration already in place, so the flag does not wait for a change
            // event.
            EnviroConfigHandler(_environmentService.EnvironmentConfig);
        }

        void EnviroConfigHandler(IEnvironmentConfiguration environmentconfiguration)
        {
            // True when any applied modifier is an AquaplaningModifier; an empty modifier list
            // turns the check off.
            _aquaplaningEnabled = environmentconfiguration.ModifiersApplied.Any(p => p is AquaplaningModifier);
        }

        void Update()
        {
            // Unlike the icy-track check, _initialized is set only in OnVehicleReady, not in Init.
            if (!_initialized || !_aquaplaningEnabled) return;
            // Example: a brake input of 0.5 (over 0.3) at 40 km/h (over 20) outside a roofed area
            // is true. A brake input of 0.2 at the same speed is false.
            bool brakingOnAquaplaning = (_vehicleInput.Brake() > _aquaplaningBrakePercent)
                                    && _vehicleRigidbody.SpeedInKilometersPerHour() > _minRequiredSpeed && !_vehiclePerception.IsRoofed;
            _flankedBrakingOnAquaplaning.Update(brakingOnAquaplaning);
        }

        private void OnVehicleReady()
        {
            _vehicleInput = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IVehicleInput>();
            _vehicleRigidbody = _vehicleService.MainVehicle.Dynamics.VehicleRigidbody;
            _flankedBrakingOnAquaplaning = new FilteredSignalEdge();
            _flankedBrakingOnAquaplaning.OnHigh += OnBrakingDetected;
            enabled = true;
            // Dispose relies on this flag to know the filter exists before detaching from it.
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
                _flankedBrakingOnAquaplaning.OnHigh -= OnBrakingDetected;
                _environmentService.OnEnvConfiguration -= EnviroConfigHandler;
            }
            base.Dispose();
        }
    }
}
