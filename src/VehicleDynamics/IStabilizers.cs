/*
 * Lets callers ask, through a method call, whether the stabilizers are moving.
 */
namespace VehicleDynamics
{
    public interface IStabilizers
    {
        bool IsMoving();
    }
}
