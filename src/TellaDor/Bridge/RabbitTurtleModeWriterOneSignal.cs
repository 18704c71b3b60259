/*
 * Writes the same TurtleMode key as RabbitTurtleModeWriter, but reads the flag from an
 * IRabbitTurtleControl component.
 */
using TellaDor.Services.Bus;
using VehicleDynamics;

namespace TellaDor.Bridge
{
    public class RabbitTurtleModeWriterOneSignal : ComponentWriter<IRabbitTurtleControl, RabbitTurtleModeWriterOneSignal>
    {
        public override void Write() => Bus.Write(DataBusKey.TurtleMode, Component.IsTurtle);
    }
}
