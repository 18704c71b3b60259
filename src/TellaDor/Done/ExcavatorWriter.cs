/*
 * Each Write puts the excavator's BucketFill on the CargoFillRate bus key.
 */
using TellaDor.Services.Bus;
using VehicleDynamics;

namespace TellaDor.Done
{
    public class ExcavatorWriter : ComponentWriter<IExcavator, ExcavatorWriter>
    {
        public override void Write() => Bus.Write(DataBusKey.CargoFillRate, Component.BucketFill);
    }
}
