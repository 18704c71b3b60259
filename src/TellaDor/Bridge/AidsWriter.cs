/*
 * Each Write copies the IAids component's Abs, Esp and Asr onto the bus keys of the same names.
 */
using TellaDor.Services.Bus;
using VehicleDynamics;

namespace TellaDor.Bridge
{
    public class AidsWriter : ComponentWriter<IAids, AidsWriter>
    {
        public override void Write()
        {
            Bus.Write(DataBusKey.Abs, Component.Abs);
            Bus.Write(DataBusKey.Esp, Component.Esp);
            Bus.Write(DataBusKey.Asr, Component.Asr);
        }
    }
}
