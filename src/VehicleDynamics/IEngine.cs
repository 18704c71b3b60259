/*
 * Whether the engine runs, and its current and maximum rpm.
 */
namespace VehicleDynamics
{
    public partial interface IEngine
    {
        bool IsWorking();

        float Rpm();

        float MaxRpm { get; }
    }
}
