/*
 * Publishes the accelerometer's mean collision acceleration, in m/s², on the data bus under its
 * own key each time Write is called.
 */
using TellaDor;
using TellaDor.Services.Bus;
using VehicleDynamics.Sensor;

namespace VehicleDynamics.ComponentBasedModel
{
    public class AccelerometerWriter : ComponentWriter<IAccelerometer, AccelerometerWriter>
    {
        public override void Write() => Bus.Write(DataBusKey.CollisionAccelerationAverage, Component.CollisionAccelerationAverage);
    }
}
