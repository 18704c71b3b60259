/*
 * Exposes one read-only flag, IsTurtle, that implementers report.
 */
namespace VehicleDynamics
{
    public interface IRabbitTurtleControl
    {
        bool IsTurtle { get; }
    }
}
