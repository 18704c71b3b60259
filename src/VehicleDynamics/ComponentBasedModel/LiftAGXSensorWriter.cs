using TellaDor;
using TellaDor.Services.Bus;
using VehicleDynamics.Sensor;

namespace VehicleDynamics.ComponentBasedModel
{
    /// <summary>
    /// The platform's greatest tilt so far, in degrees.
    /// </summary>
    public interface ILiftAGXSensorController
    {
        float MaxPitching { get; }

        float MaxRolling { get; }
    }

    public class LiftAGXSensorWriter : ComponentWriter<ILiftAGXSensorController, LiftAGXSensorWriter>
    {
        public override void Write()
        {
            Bus.Write(DataBusKey.MaxPitching, Component.MaxPitching);
            Bus.Write(DataBusKey.MaxRolling, Component.MaxRolling);
        }
    }

    public class AccelerometerWriter : ComponentWriter<IAccelerometer, AccelerometerWriter>
    {
        public override void Write() => Bus.Write(DataBusKey.CollisionAccelerationAverage, Component.CollisionAccelerationAverage);
    }
}
