/*
 * Each Write puts whether the engine IsWorking and its Rpm on the EngineRunning and RPM keys.
 */
using TellaDor.Services.Bus;
using VehicleDynamics;

namespace TellaDor.Bridge
{
    public class EngineWriter : ComponentWriter<IEngine, EngineWriter>
    {
        public override void Write()
        {
            Bus.Write(DataBusKey.EngineRunning, Component.IsWorking());
            Bus.Write(DataBusKey.RPM, Component.Rpm());
        }
    }
}
