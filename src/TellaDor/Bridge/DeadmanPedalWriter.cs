/*
 * Each Write copies the IDeadMan component's Pedal value to the DeadmanPedal bus key.
 */
using TellaDor.Services.Bus;
using VehicleDynamics;

namespace TellaDor.Bridge
{
    public class DeadmanPedalWriter : ComponentWriter<IDeadMan, DeadmanPedalWriter>
    {
        public override void Write() => Bus.Write(DataBusKey.DeadmanPedal, Component.Pedal);
    }
}
