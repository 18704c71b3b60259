/*
 * Each Write puts the fork's Height on the LiftDisplacement bus key.
 */
using TellaDor.Services.Bus;
using VehicleDynamics;

namespace TellaDor.Done
{
    public class ForkControllerWriter : ComponentWriter<IFork, ForkControllerWriter>
    {
        public override void Write() => Bus.Write(DataBusKey.LiftDisplacement, Component.Height);
    }
}
