/*
 * Raises an infraction when the main vehicle moves faster than speedLimit km/h with pitch below
 * pitchLimit while carrying more than massThreshold on its lifter and with powertrain output RPM
 * not positive. Init caches the inclinometer, powertrain, lifter and rigidbody and creates a
 * FilteredSignalEdge. Update recomputes the condition every frame and feeds it to the filter,
 * whose OnHigh calls FireInfractionEvent. The public fields show the last frame's readings.
 */
using VehicleDynamics;
using VehicleDynamics.Components;
using VehicleDynamics.Input;
using Zenject;
using UnityEngine;

namespace TellaDor.Services.Infraction
{
    public class ClimbRampBackwardsInfraction : InfractionMonobehaviour
    {
        private IVehicleService vehicleService;
        private AlgoryxVehicleRigidbody algoryxVehicleRigidBody;
        private FilteredSignalEdge flankedInclination;
        private IInclinometer inclinometer;
        private IAGXSimplePowrTrainManager powerTrain;
        private ILifter lifter;
        
        [SerializeField] private float pitchLimit = -5f;
        [SerializeField] private float speedLimit = 1f;
        [SerializeField] private float massThreshold = 25f;
        
        public float pitch;
        public float speed;
        public bool movingForward;
        [SerializeField]  private bool hasCargo;
        private bool infraction;

        [Inject]
        private void Inject(IVehicleService vehicleService)
        {
            this.vehicleService = vehicleService;
            // Disabled until Init has cached the components that Update reads.
            enabled = false;
        }
        
        public override void Init()
        {
            inclinometer = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IInclinometer>();
            powerTrain = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IAGXSimplePowrTrainManager>();
            lifter = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<ILifter>();
            // Direct cast, so Init throws InvalidCastException if the rigidbody is of another
            // type.
            algoryxVehicleRigidBody = (AlgoryxVehicleRigidbody) vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IVehicleRigidbody>();
            flankedInclination = new FilteredSignalEdge(1, 1);
            flankedInclination.OnHigh += OnInclination;
            enabled = true;
            
            _initialized = true;
        }
        
        private void OnInclination()
        {
            FireInfractionEvent();
        }

        private void Update()
        {
            if(_initialized == false) return;
            
            speed = algoryxVehicleRigidBody.SpeedInKilometersPerHour();
            // Zero output RPM counts as not moving forward.
            movingForward = powerTrain.outputRpm > 0;
            pitch = inclinometer.Pitching;
            hasCargo = lifter.MassLoaded > massThreshold;
            // Example with defaults: a load of 40, pitch -8, 3 km/h and output RPM -200 give true;
            // the same readings with RPM 500 give false.
            infraction = hasCargo && pitch < pitchLimit && speed > speedLimit && movingForward == false;
            flankedInclination.Update(infraction);
        }
        
        public override bool IsInfringing()
        {
            return flankedInclination != null && flankedInclination.RawSignal;
        }
        
        public override void Dispose()
        {
            if (_initialized)
            {
                // The handler is attached in Init, so it is removed only after Init has run.
                flankedInclination.OnHigh -= OnInclination;
            }
            base.Dispose();
        }
    }
}
