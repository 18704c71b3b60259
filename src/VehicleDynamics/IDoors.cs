/*
 * Whether each of a vehicle's doors is open, one entry per door.
 */
namespace VehicleDynamics
{
    public interface IDoors
    {
        bool[] DoorsOpen { get; }
    }
}
