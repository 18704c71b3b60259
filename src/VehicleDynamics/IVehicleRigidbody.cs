namespace VehicleDynamics
{
    public interface IVehicleRigidbody
    {
        float SpeedInKilometersPerHour();

        float SpeedInMeterPerSecond();

        float Mass { get; }

        void AddRelativeForce(UnityEngine.Vector3 force);
    }
}
