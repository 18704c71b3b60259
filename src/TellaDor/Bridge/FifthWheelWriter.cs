/*
 * Each Write publishes whether the fifth wheel IsCoupled under the FifthWheel bus key.
 */
using TellaDor.Services.Bus;
using VehicleDynamics.AttachmentPoint;

namespace TellaDor.Bridge
{
    public class FifthWheelWriter : ComponentWriter<IFifthWheel, FifthWheelWriter>
    {
        public override void Write() => Bus.Write(DataBusKey.FifthWheel, Component.IsCoupled);
    }
}
