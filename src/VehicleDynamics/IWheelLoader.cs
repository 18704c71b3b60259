namespace VehicleDynamics
{
    /// <summary>
    /// A machine with a bucket: fill from 0 (empty) to 1 (full).
    /// </summary>
    public interface IWheelLoader
    {
        float BucketFill { get; }
    }
}
