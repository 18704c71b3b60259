/*
 * Copies the snow plow's accumulated snow volume to the data bus key SnowVolumeAccumulated on each
 * Write.
 */
using RunwayDynamics;
using TellaDor.Services.Bus;

namespace TellaDor.Done
{
    public class SnowPlowWriter : ComponentWriter<ISnowPlow, SnowPlowWriter>
    {
        public override void Write() => Bus.Write(DataBusKey.SnowVolumeAccumulated, Component.SnowVolumeAccumulated);
    }
}
