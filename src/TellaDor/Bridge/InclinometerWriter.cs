/*
 * Each Write copies the inclinometer's Pitching and Rolling readings to the bus keys of the same
 * names.
 */
using TellaDor.Services.Bus;
using VehicleDynamics;

namespace TellaDor.Bridge
{
    public class InclinometerWriter : ComponentWriter<IInclinometer, InclinometerWriter>
    {
        public override void Write()
        {
            Bus.Write(DataBusKey.Pitching, Component.Pitching);
            Bus.Write(DataBusKey.Rolling, Component.Rolling);
        }
    }
}
