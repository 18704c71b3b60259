// Stand-in for the vehicle physics: the engine's top rpm, the ignition key and the speed sensor as the sounds read them.
namespace VehicleDynamics
{
    public partial class Vehicle
    {
        public float MaxRpm => maxRpm;

        /// <summary>
        /// The key turns the engine on and off in one step, so it never rests in Ignite.
        /// </summary>
        public IgnitionState KeyStatus => Status;

        public bool IsBlocked => false;

        public float SpeedInKmPerHour => SpeedInKilometersPerHour();
    }
}
