/*
 * What a backhoe loader reports: how full its bucket is.
 */
namespace VehicleDynamics
{
    public interface IBackhoeLoader
    {
        float BucketFill { get; }
    }
}
