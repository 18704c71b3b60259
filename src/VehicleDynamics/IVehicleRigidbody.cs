namespace VehicleDynamics
{
    public interface IVehicleRigidbody
    {
        float SpeedInKilometersPerHour();

        float SpeedInMeterPerSecond();

        float Mass { get; }

        void AddRelativeForce(UnityEngine.Vector3 force);

        /// <summary>
        /// The body touched a solid collider (the raw event gives the collider alone), or entered
        /// a trigger.
        /// </summary>
        event System.Action<CollisionData> OnVehicleCollision;

        event System.Action<UnityEngine.Collider> OnVehicleRawCollision;

        event System.Action<UnityEngine.Collider> OnVehicleTrigger;
    }
}
