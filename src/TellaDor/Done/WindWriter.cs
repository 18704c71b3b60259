/*
 * Copies the drag-force component's wind speed to the data bus key WindSpeed on each Write.
 */
using TellaDor.AppliedProperties;
using TellaDor.Services.Bus;

namespace TellaDor.Done
{
    public class WindWriter : ComponentWriter<IDragForce, WindWriter>
    {
        public override void Write() => Bus.Write(DataBusKey.WindSpeed, Component.WindSpeed);
    }
}
