/*
 * What an excavator reports: how full its bucket is.
 */
namespace VehicleDynamics
{
    public interface IExcavator
    {
        float BucketFill { get; }
    }
}
