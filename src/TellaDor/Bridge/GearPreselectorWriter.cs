/*
 * Each Write copies the preselector's IsPreselected flag to the IsPreselectedGear bus key.
 */
using TellaDor.Services.Bus;
using VehicleDynamics;

namespace TellaDor.Bridge
{
    public class GearPreselectorWriter : ComponentWriter<IGearPreselector, GearPreselectorWriter>
    {
        public override void Write() => Bus.Write(DataBusKey.IsPreselectedGear, Component.IsPreselected);
    }
}
