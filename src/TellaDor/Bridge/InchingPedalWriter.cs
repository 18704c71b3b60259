/*
 * Each Write copies the IInchingPedal component's Pedal value to the InchingPedal bus key.
 */
using TellaDor.Services.Bus;
using VehicleDynamics;

namespace TellaDor.Bridge
{
    public class InchingPedalWriter : ComponentWriter<IInchingPedal, InchingPedalWriter>
    {
        public override void Write() => Bus.Write(DataBusKey.InchingPedal, Component.Pedal);
    }
}
