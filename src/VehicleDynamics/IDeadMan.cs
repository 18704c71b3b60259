/*
 * Exposes where a vehicle's dead man pedal currently is.
 */
namespace VehicleDynamics
{
    public interface IDeadMan
    {
        float Pedal { get; }
    }
}
