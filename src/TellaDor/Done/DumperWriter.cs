/*
 * Each Write copies the dumper's DumpPosition to the DumpPosition bus key.
 */
using TellaDor.Services.Bus;
using VehicleDynamics;

namespace TellaDor.Done
{
    public class DumperWriter : ComponentWriter<IDumper, DumperWriter>
    {
        public override void Write() => Bus.Write(DataBusKey.DumpPosition, Component.DumpPosition);
    }
}
