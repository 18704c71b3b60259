/*
 * Each Write copies the ramp control's Status to the StatusRamp bus key.
 */
using TellaDor.Services.Bus;
using VehicleDynamics;

namespace TellaDor.Done
{
    public class RampWriter : ComponentWriter<IRampControl, RampWriter>
    {
        public override void Write() => Bus.Write(DataBusKey.StatusRamp, Component.Status);
    }
}
