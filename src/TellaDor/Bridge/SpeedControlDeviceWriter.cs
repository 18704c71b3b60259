/*
 * Each Write copies the speed control device's Retarder value to the Retarder bus key.
 */
using TellaDor.Services.Bus;
using VehicleDynamics;

namespace TellaDor.Bridge
{
    public class SpeedControlDeviceWriter : ComponentWriter<ISpeedControlDevice, SpeedControlDeviceWriter>
    {
        public override void Write() => Bus.Write(DataBusKey.Retarder, Component.Retarder);
    }
}
