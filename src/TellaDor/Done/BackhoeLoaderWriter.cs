/*
 * Each Write puts the backhoe loader's BucketFill on the CargoFillRate bus key.
 */
using TellaDor.Services.Bus;
using VehicleDynamics;

namespace TellaDor.Done
{
    public class BackhoeLoaderWriter : ComponentWriter<IBackhoeLoader, BackhoeLoaderWriter>
    {
        public override void Write() => Bus.Write(DataBusKey.CargoFillRate, Component.BucketFill);
    }
}
