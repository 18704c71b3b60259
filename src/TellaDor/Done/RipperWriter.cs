/*
 * Publishes the ripper's lift input to the data bus key RipperLift on each Write.
 */
using TellaDor.Services.Bus;
using VehicleDynamics;

namespace TellaDor.Done
{
    public class RipperWriter : ComponentWriter<IRipper, RipperWriter>
    {
        public override void Write() => Bus.Write(DataBusKey.RipperLift, Component.LiftInput);
    }
}
