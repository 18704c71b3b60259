/*
 * Puts whether the stabilizers are moving, read fresh from IsMoving, on the data bus at each
 * Write.
 */
using TellaDor.Services.Bus;
using VehicleDynamics;

namespace TellaDor.Done
{
    public class StabilizersWriter : ComponentWriter<IStabilizers, StabilizersWriter>
    {
        public override void Write() => Bus.Write(DataBusKey.StabilizersMoving, Component.IsMoving());
    }
}
