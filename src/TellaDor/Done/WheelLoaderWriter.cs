using RunwayDynamics;
using TellaDor.AppliedProperties;
using TellaDor.Services.Bus;
using VehicleDynamics;

namespace TellaDor.Done
{
    public class BulldozerWriter : ComponentWriter<IBulldozer, BulldozerWriter>
    {
        public override void Write() => Bus.Write(DataBusKey.Gear, Component.Gear);
    }

    public class SnowPlowWriter : ComponentWriter<ISnowPlow, SnowPlowWriter>
    {
        public override void Write() => Bus.Write(DataBusKey.SnowVolumeAccumulated, Component.SnowVolumeAccumulated);
    }

    public class CargoWriter : ComponentWriter<ICargo, CargoWriter>
    {
        public override void Write() => Bus.Write(DataBusKey.CargoFillRate, Component.FillLevel());
    }

    public class DumperWriter : ComponentWriter<IDumper, DumperWriter>
    {
        public override void Write() => Bus.Write(DataBusKey.DumpPosition, Component.DumpPosition);
    }

    /// <summary>
    /// A loader's or excavator's bucket is its cargo.
    /// </summary>
    public class WheelLoaderWriter : ComponentWriter<IWheelLoader, WheelLoaderWriter>
    {
        public override void Write() => Bus.Write(DataBusKey.CargoFillRate, Component.BucketFill);
    }

    public class ExcavatorWriter : ComponentWriter<IExcavator, ExcavatorWriter>
    {
        public override void Write() => Bus.Write(DataBusKey.CargoFillRate, Component.BucketFill);
    }

    public class BackhoeLoaderWriter : ComponentWriter<IBackhoeLoader, BackhoeLoaderWriter>
    {
        public override void Write() => Bus.Write(DataBusKey.CargoFillRate, Component.BucketFill);
    }

    public class StabilizersWriter : ComponentWriter<IStabilizers, StabilizersWriter>
    {
        public override void Write() => Bus.Write(DataBusKey.StabilizersMoving, Component.IsMoving());
    }

    public class MachineryBladeWriter : ComponentWriter<IMachineryBlade, MachineryBladeWriter>
    {
        public override void Write() => Bus.Write(DataBusKey.BladeLift, Component.LiftInput);
    }

    public class RipperWriter : ComponentWriter<IRipper, RipperWriter>
    {
        public override void Write() => Bus.Write(DataBusKey.RipperLift, Component.LiftInput);
    }

    public class ForkControllerWriter : ComponentWriter<IFork, ForkControllerWriter>
    {
        public override void Write() => Bus.Write(DataBusKey.LiftDisplacement, Component.Height);
    }

    public class AGXForkWriter : ComponentWriter<ILifter, AGXForkWriter>
    {
        public override void Write() => Bus.Write(DataBusKey.MassLoaded, Component.MassLoaded);
    }

    public class RampWriter : ComponentWriter<IRampControl, RampWriter>
    {
        public override void Write() => Bus.Write(DataBusKey.StatusRamp, Component.Status);
    }

    public class WindWriter : ComponentWriter<IDragForce, WindWriter>
    {
        public override void Write() => Bus.Write(DataBusKey.WindSpeed, Component.WindSpeed);
    }
}
