/*
 * Each Write copies the sensor controller's DistanceTraveled and Odometer values to the bus keys
 * of the same names.
 */
using TellaDor.Services.Bus;
using VehicleDynamics.Sensor;

namespace TellaDor.Bridge
{
    public class SensorControllerWriter : ComponentWriter<ISensorController, SensorControllerWriter>
    {
        public override void Write()
        {
            Bus.Write(DataBusKey.DistanceTraveled, Component.DistanceTraveled);
            Bus.Write(DataBusKey.Odometer, Component.Odometer);
        }
    }
}
