namespace VehicleDynamics
{
    /// <summary>
    /// Brake force on each axle, from 0 to 1, and the hand brake.
    /// </summary>
    public interface IVehicleBrakes
    {
        float FrontBrake { get; }

        float RearBrake { get; }

        bool HandBrake { get; }
    }
}
