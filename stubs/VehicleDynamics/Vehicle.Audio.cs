// Stand-in for the vehicle physics: the engine's top rpm, the ignition key, the speed sensor, the wheels by axle and their brake torque as the sounds read them.
namespace VehicleDynamics
{
    public partial class Vehicle
    {
        public float wheelRadius = 0.3f;
        public float maxBrakeTorque = 8000f;

        public float MaxRpm => maxRpm;

        /// <summary>
        /// The key starts the engine at once: it is in Ignite only while held there with the engine
        /// running.
        /// </summary>
        public IgnitionState KeyStatus => Status;

        public bool IsBlocked => false;

        public float SpeedInKmPerHour => SpeedInKilometersPerHour();

        /// <summary>
        /// Wheels go two to an axle, left then right, from the front.
        /// </summary>
        public int GetWheelIndex(int axle, WheelPosition position) => axle * 2 + (position == WheelPosition.Right ? 1 : 0);

        /// <summary>
        /// Each wheel's brake torque follows the brake pedal, or the hand brake as a full brake.
        /// </summary>
        private void LateUpdate()
        {
            if (wheelState.Length != wheelCount)
            {
                wheelState = new VehiclePhysics.WheelState[wheelCount];
                for (int i = 0; i < wheelCount; i++)
                {
                    wheelState[i] = new VehiclePhysics.WheelState();
                }
            }
            foreach (var state in wheelState)
            {
                state.brakeTorque = (_handBrake ? 1f : _brake) * maxBrakeTorque;
            }
        }
    }
}
