/*
 * Each Write copies the lifter's MassLoaded value to the MassLoaded bus key.
 */
using TellaDor.Services.Bus;
using VehicleDynamics;

namespace TellaDor.Done
{
    public class AGXForkWriter : ComponentWriter<ILifter, AGXForkWriter>
    {
        public override void Write() => Bus.Write(DataBusKey.MassLoaded, Component.MassLoaded);
    }
}
