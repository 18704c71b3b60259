/*
 * Each Write puts the component's HandBrake on the bus twice: once as is, and once as 1f or 0f
 * under HandBrakeRaw.
 */
using TellaDor.Services.Bus;
using VehicleDynamics;

namespace TellaDor.Bridge
{
    public class BrakesWriter : ComponentWriter<IVehicleBrakes, BrakesWriter>
    {
        public override void Write()
        {
            Bus.Write(DataBusKey.HandBrake, Component.HandBrake);
            Bus.Write(DataBusKey.HandBrakeRaw, Component.HandBrake ? 1f : 0f);
        }
    }
}
