/*
 * Tells whether the vehicle's kickstand is currently down.
 */
namespace VehicleDynamics
{
    public interface IKickstand
    {
        bool IsDown { get; }
    }
}
