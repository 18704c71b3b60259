/*
 * Each Write copies the gear, the manual flag and the automatic mode from the gearbox to four bus
 * keys.
 */
using TellaDor.Services.Bus;
using VehicleDynamics;

namespace TellaDor.Bridge
{
    public class GearboxWriter : ComponentWriter<IGearbox, GearboxWriter>
    {
        public override void Write()
        {
            Bus.Write(DataBusKey.Gear, Component.Gear());
            Bus.Write(DataBusKey.IsManual, Component.IsManual());
            // IsAutomatic is always the negation of IsManual.
            Bus.Write(DataBusKey.IsAutomatic, !Component.IsManual());
            Bus.Write(DataBusKey.AutomaticGear, (int)Component.GetAutomaticMode());
        }
    }
}
