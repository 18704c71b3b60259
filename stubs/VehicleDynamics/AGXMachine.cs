// Stand-in for the vehicle physics of the AGX machines: the vehicle's ignition, pedals and gears, on a body that only the AGX simulation moves (the machine's own drive gives it no speed), the drive train's output as AGX leaves it, and the wheels or tracks turning with the body's forward speed.
using VehicleDynamics.Components;
using VehicleDynamics.Input;
using VehiclePhysics;

namespace VehicleDynamics
{
    public class AGXMachine : Vehicle, IVehicle, IAGXSimplePowrTrainManager, IWheels
    {
        public float outputRpm { get; set; }

        public new IVehicleRigidbody VehicleRigidbody => GetComponent<AlgoryxVehicleRigidbody>();

        public new T GetInteriorComponent<T>() where T : class => VehicleRigidbody as T ?? base.GetInteriorComponent<T>();

        public new IWheelState[] WheelStates()
        {
            float spin = ((AlgoryxVehicleRigidbody)VehicleRigidbody).LocalVelocity.z / wheelRadius;
            var states = new IWheelState[wheelCount];
            for (int i = 0; i < wheelCount; i++)
            {
                states[i] = new TrackState { groundMaterial = groundMaterial, angularVelocity = spin };
            }
            return states;
        }

        private void Awake()
        {
            maxAcceleration = 0f;
        }

        private class TrackState : IWheelState
        {
            public GroundMaterial groundMaterial { get; set; }

            public float angularVelocity { get; set; }
        }
    }
}
