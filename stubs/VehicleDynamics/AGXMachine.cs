// Stand-in for the vehicle physics of the AGX machines: the vehicle's ignition, pedals and gears, on a body that only the AGX simulation moves (the machine's own drive gives it no speed), and the drive train's output as AGX leaves it.
using VehicleDynamics.Components;
using VehicleDynamics.Input;

namespace VehicleDynamics
{
    public class AGXMachine : Vehicle, IVehicle, IAGXSimplePowrTrainManager
    {
        public float outputRpm { get; set; }

        public new IVehicleRigidbody VehicleRigidbody => GetComponent<AlgoryxVehicleRigidbody>();

        public new T GetInteriorComponent<T>() where T : class => VehicleRigidbody as T ?? base.GetInteriorComponent<T>();

        private void Awake()
        {
            maxAcceleration = 0f;
        }
    }
}
