using TellaDor.Services.Bus;
using VehicleDynamics;

namespace TellaDor.Done
{
    /// <summary>
    /// A loader's or excavator's bucket is its cargo.
    /// </summary>
    public class WheelLoaderWriter : ComponentWriter<IWheelLoader, WheelLoaderWriter>
    {
        public override void Write() => Bus.Write(DataBusKey.CargoFillRate, Component.BucketFill);
    }
}
