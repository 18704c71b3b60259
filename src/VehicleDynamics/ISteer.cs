/*
 * Declares no members, so implementing it adds no obligations.
 */
namespace VehicleDynamics
{
    public interface ISteer
    {
    }
}
