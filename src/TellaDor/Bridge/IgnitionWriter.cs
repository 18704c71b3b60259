/*
 * Each Write puts the ignition Status, cast to its integer value, on the IgnitionKey bus key.
 */
using TellaDor.Services.Bus;
using VehicleDynamics;

namespace TellaDor.Bridge
{
    public class IgnitionWriter : ComponentWriter<IIgnitionController, IgnitionWriter>
    {
        public override void Write() => Bus.Write(DataBusKey.IgnitionKey, (int)Component.Status);
    }
}
