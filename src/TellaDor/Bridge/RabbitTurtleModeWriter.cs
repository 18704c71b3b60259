/*
 * Each Write publishes the IRabbitTurtleController's IsTurtle flag under the TurtleMode bus key.
 */
using TellaDor.Services.Bus;
using VehicleDynamics;

namespace TellaDor.Bridge
{
    public class RabbitTurtleModeWriter : ComponentWriter<IRabbitTurtleController, RabbitTurtleModeWriter>
    {
        public override void Write() => Bus.Write(DataBusKey.TurtleMode, Component.IsTurtle);
    }
}
