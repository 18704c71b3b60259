/*
 * Raises an infraction when the lifter's ForwardShiftValue is above zero while the main vehicle
 * moves faster than speedLimit km/h. Init caches the lifter and rigidbody and creates a
 * FilteredSignalEdge. Update computes the condition every frame and feeds it to the filter, whose
 * OnHigh calls FireInfractionEvent. IsInfringing reports the filter's raw signal.
 */
using VehicleDynamics;
using VehicleDynamics.Components;
using Zenject;
using UnityEngine;
using Zenject;


namespace TellaDor.Services.Infraction
{
    public class DriveWithLifterShifted : InfractionMonobehaviour
    {
        private IVehicleService vehicleService;
        private AlgoryxVehicleRigidbody algoryxVehicleRigidBody;
        private FilteredSignalEdge flankedInfraction;
        private ILifter lifter;
        [SerializeField] private float speedLimit = 4f;
        [SerializeField] public float speed;
        [SerializeField] private bool isShifted;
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
            lifter = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<ILifter>();
            // Direct cast, so Init throws InvalidCastException if the rigidbody is of another
            // type.
            algoryxVehicleRigidBody = (AlgoryxVehicleRigidbody) vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IVehicleRigidbody>();
            flankedInfraction = new FilteredSignalEdge(1, 1);
            flankedInfraction.OnHigh += Infraction;
            enabled = true;
            
            _initialized = true;
        }
        
        private void Infraction()
        {
            FireInfractionEvent();
        }

        private void Update()
        {
            if(_initialized == false) return;
            speed = algoryxVehicleRigidBody.SpeedInKilometersPerHour();
            isShifted = lifter.ForwardShiftValue > 0;
            // Example with the default limit: shift 0.2 at 5 km/h gives true, the same shift at
            // exactly 4 km/h gives false, and shift 0 at any speed gives false.
            infraction = isShifted && speed > speedLimit;
            flankedInfraction.Update(infraction);
        }
        
        public override bool IsInfringing()
        {
            return flankedInfraction != null && flankedInfraction.RawSignal;
        }
        
        public override void Dispose()
        {
            if (_initialized)
            {
                // The handler is attached in Init, so it is removed only after Init has run.
                flankedInfraction.OnHigh -= Infraction;
            }
            base.Dispose();
        }
    }
}
