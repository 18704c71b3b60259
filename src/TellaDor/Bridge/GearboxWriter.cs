using TellaDor.Services;
using TellaDor.Services.Bus;
using VehicleDynamics;
using VehicleDynamics.AttachmentPoint;
using VehicleDynamics.Sensor;

namespace TellaDor.Bridge
{
    public class IgnitionWriter : ComponentWriter<IIgnitionController, IgnitionWriter>
    {
        public override void Write() => Bus.Write(DataBusKey.IgnitionKey, (int)Component.Status);
    }

    public class EngineWriter : ComponentWriter<IEngine, EngineWriter>
    {
        public override void Write()
        {
            Bus.Write(DataBusKey.EngineRunning, Component.IsWorking());
            Bus.Write(DataBusKey.RPM, Component.Rpm());
        }
    }

    public class GearboxWriter : ComponentWriter<IGearbox, GearboxWriter>
    {
        public override void Write()
        {
            Bus.Write(DataBusKey.Gear, Component.Gear());
            Bus.Write(DataBusKey.IsManual, Component.IsManual());
            Bus.Write(DataBusKey.IsAutomatic, !Component.IsManual());
            Bus.Write(DataBusKey.AutomaticGear, (int)Component.GetAutomaticMode());
        }
    }

    public class FuelTankWriter : ComponentWriter<IFuelTank, FuelTankWriter>
    {
        public override void Write() => Bus.Write(DataBusKey.FillRate, Component.FillRate);
    }

    public class BrakesWriter : ComponentWriter<IVehicleBrakes, BrakesWriter>
    {
        public override void Write()
        {
            Bus.Write(DataBusKey.HandBrake, Component.HandBrake);
            Bus.Write(DataBusKey.HandBrakeRaw, Component.HandBrake ? 1f : 0f);
        }
    }

    /// <summary>
    /// The brake pressure: the higher of the two axles' brake force.
    /// </summary>
    public class ExtendedBrakesWriter : ComponentWriter<IVehicleBrakes, ExtendedBrakesWriter>
    {
        public override void Write() => Bus.Write(DataBusKey.BrakePressure, UnityEngine.Mathf.Max(Component.FrontBrake, Component.RearBrake));
    }

    public class InclinometerWriter : ComponentWriter<IInclinometer, InclinometerWriter>
    {
        public override void Write()
        {
            Bus.Write(DataBusKey.Pitching, Component.Pitching);
            Bus.Write(DataBusKey.Rolling, Component.Rolling);
        }
    }

    public class SensorControllerWriter : ComponentWriter<ISensorController, SensorControllerWriter>
    {
        public override void Write() => Bus.Write(DataBusKey.DistanceTraveled, Component.DistanceTraveled);
    }

    public class DoorsWriter : ComponentWriter<IDoors, DoorsWriter>
    {
        public static DoorsWriter Create(IDataBusService bus, IVehicleService vehicleService) => Create(bus, vehicleService.MainVehicle.Dynamics);

        public override void Write() => Bus.Write(DataBusKey.Doors, Component.DoorsOpen);
    }

    public class KickstandWriter : ComponentWriter<IKickstand, KickstandWriter>
    {
        public override void Write() => Bus.Write(DataBusKey.Kickstand, Component.IsDown);
    }

    public class FifthWheelWriter : ComponentWriter<IFifthWheel, FifthWheelWriter>
    {
        public override void Write() => Bus.Write(DataBusKey.FifthWheel, Component.IsCoupled);
    }

    public class GearPreselectorWriter : ComponentWriter<IGearPreselector, GearPreselectorWriter>
    {
        public override void Write() => Bus.Write(DataBusKey.IsPreselectedGear, Component.IsPreselected);
    }

    public class AidsWriter : ComponentWriter<IAids, AidsWriter>
    {
        public override void Write()
        {
            Bus.Write(DataBusKey.Abs, Component.Abs);
            Bus.Write(DataBusKey.Esp, Component.Esp);
            Bus.Write(DataBusKey.Asr, Component.Asr);
        }
    }

    public class SpeedControlDeviceWriter : ComponentWriter<ISpeedControlDevice, SpeedControlDeviceWriter>
    {
        public override void Write() => Bus.Write(DataBusKey.Retarder, Component.Retarder);
    }

    public class TransferWriter : ComponentWriter<ITransfer, TransferWriter>
    {
        public override void Write()
        {
            Bus.Write(DataBusKey.Transfer, Component.State);
            Bus.Write(DataBusKey.DifferentialLock, Component.DifferentialLock);
        }
    }

    public class RabbitTurtleModeWriter : ComponentWriter<IRabbitTurtleController, RabbitTurtleModeWriter>
    {
        public override void Write() => Bus.Write(DataBusKey.TurtleMode, Component.IsTurtle);
    }

    public class RabbitTurtleModeWriterOneSignal : ComponentWriter<IRabbitTurtleControl, RabbitTurtleModeWriterOneSignal>
    {
        public override void Write() => Bus.Write(DataBusKey.TurtleMode, Component.IsTurtle);
    }

    public class InchingPedalWriter : ComponentWriter<IInchingPedal, InchingPedalWriter>
    {
        public override void Write() => Bus.Write(DataBusKey.InchingPedal, Component.Pedal);
    }

    public class DeadmanPedalWriter : ComponentWriter<IDeadMan, DeadmanPedalWriter>
    {
        public override void Write() => Bus.Write(DataBusKey.DeadmanPedal, Component.Pedal);
    }
}
