namespace VehicleDynamics.ComponentBasedModel
{
    /// <summary>
    /// The platform's greatest tilt so far, in degrees.
    /// </summary>
    public interface ILiftAGXSensorController
    {
        float MaxPitching { get; }

        float MaxRolling { get; }
    }
}
