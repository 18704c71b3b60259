/*
 * Exposes a ripper's LiftInput; it shares the name with IMachineryBlade but does not derive from
 * it.
 */
namespace VehicleDynamics
{
    public interface IRipper
    {
        float LiftInput { get; }
    }
}
