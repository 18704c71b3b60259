/*
 * Declares the same IsTurtle flag as IRabbitTurtleControl, but as a separate, unrelated interface.
 */
namespace VehicleDynamics
{
    public interface IRabbitTurtleController
    {
        bool IsTurtle { get; }
    }
}
