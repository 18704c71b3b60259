namespace VehicleDynamics.Sensor
{
    public interface IAccelerometer
    {
        /// <summary>
        /// Mean acceleration of the collisions so far, in m/s².
        /// </summary>
        float CollisionAccelerationAverage { get; }
    }
}
