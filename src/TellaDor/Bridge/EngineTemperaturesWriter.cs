/*
 * Each Write copies the component's water and oil temperatures to the MotorWTem and MotorOilTem
 * bus keys.
 */
using TellaDor.Services.Bus;
using VehicleDynamics;

namespace TellaDor.Bridge
{
    public class EngineTemperaturesWriter : ComponentWriter<IEngineTemperatures, EngineTemperaturesWriter>
    {
        public override void Write()
        {
            Bus.Write(DataBusKey.MotorWTem, Component.WaterTemperature);
            Bus.Write(DataBusKey.MotorOilTem, Component.OilTemperature);
        }
    }
}
