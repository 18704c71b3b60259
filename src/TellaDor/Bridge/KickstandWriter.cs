/*
 * Each Write publishes whether the kickstand IsDown under the Kickstand bus key.
 */
using TellaDor.Services.Bus;
using VehicleDynamics;

namespace TellaDor.Bridge
{
    public class KickstandWriter : ComponentWriter<IKickstand, KickstandWriter>
    {
        public override void Write() => Bus.Write(DataBusKey.Kickstand, Component.IsDown);
    }
}
