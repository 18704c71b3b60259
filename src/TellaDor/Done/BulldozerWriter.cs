/*
 * Each Write copies the bulldozer's Gear to the Gear bus key.
 */
using TellaDor.Services.Bus;
using VehicleDynamics;

namespace TellaDor.Done
{
    public class BulldozerWriter : ComponentWriter<IBulldozer, BulldozerWriter>
    {
        public override void Write() => Bus.Write(DataBusKey.Gear, Component.Gear);
    }
}
