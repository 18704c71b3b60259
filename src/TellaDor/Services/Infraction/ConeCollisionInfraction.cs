using Perception;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Infraction
{
    /// <summary>
    /// This class will be used to monitor collisions agains trafik cones.
    /// </summary>
    public class ConeCollisionInfraction : InfractionMonobehaviour
    {
        private IVehicleService vehicleService;

        private IVehiclePerceptionController _vehiclePerception;
        FilteredSignalEdge flankedConeCollision;

        [Inject]
        private void Inject(IVehicleService vehicleService)
        {
            this.vehicleService = vehicleService;
        }

        public override void Init()
        {
            _vehiclePerception = vehicleService.MainVehicle.PerceptionController;
            _vehiclePerception.OnConeCollision += OnCollision;
            flankedConeCollision = new FilteredSignalEdge();
            flankedConeCollision.OnHigh += OnConeCollisionDetected;
            _initialized = true;
            
        }

        void OnConeCollisionDetected()
        {
            FireInfractionEvent();
        }

        void OnCollision()
        {
            if (!_initialized) return;
            // The filter's OnHigh fires the event; Update takes the signal low again a frame later.
            flankedConeCollision.Update(true);
        }

        void Update()
        {
            flankedConeCollision?.Update(false);
        }

        public override bool IsInfringing()
        {
            return flankedConeCollision != null && flankedConeCollision.RawSignal;
        }

        public override void Dispose()
        {
            if (_initialized) //Checks to avoid errors when options are cancelled.
            {
                flankedConeCollision.OnHigh -= OnConeCollisionDetected;
                
            }
            if (ObjectUtil.IsNotNull(_vehiclePerception))
            {
                _vehiclePerception.OnConeCollision -= OnCollision;
            }
            base.Dispose();
        }
    }
}
