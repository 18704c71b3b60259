/*
 * Publishes the platform's greatest pitch and roll so far, in degrees, on the data bus, each under
 * its own key, each time Write is called.
 */
using TellaDor;
using TellaDor.Services.Bus;

namespace VehicleDynamics.ComponentBasedModel
{
    public class LiftAGXSensorWriter : ComponentWriter<ILiftAGXSensorController, LiftAGXSensorWriter>
    {
        public override void Write()
        {
            Bus.Write(DataBusKey.MaxPitching, Component.MaxPitching);
            Bus.Write(DataBusKey.MaxRolling, Component.MaxRolling);
        }
    }
}
