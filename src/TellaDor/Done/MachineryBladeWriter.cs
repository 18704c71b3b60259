/*
 * Each Write puts the blade's LiftInput on the BladeLift bus key.
 */
using TellaDor.Services.Bus;
using VehicleDynamics;

namespace TellaDor.Done
{
    public class MachineryBladeWriter : ComponentWriter<IMachineryBlade, MachineryBladeWriter>
    {
        public override void Write() => Bus.Write(DataBusKey.BladeLift, Component.LiftInput);
    }
}
