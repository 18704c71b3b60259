// Stand-in for the vehicle physics: the odometer, the distance the vehicle had run before the exercise and what it runs in it.
namespace VehicleDynamics
{
    public partial class Vehicle
    {
        /// <summary>
        /// Kilometres on the odometer when the vehicle is spawned.
        /// </summary>
        public float odometerAtStart;

        public float Odometer => odometerAtStart + _distance;
    }
}
