/*
 * Each Write puts the cargo's FillLevel() result on the CargoFillRate bus key.
 */
using TellaDor.Services.Bus;
using VehicleDynamics;

namespace TellaDor.Done
{
    public class CargoWriter : ComponentWriter<ICargo, CargoWriter>
    {
        public override void Write() => Bus.Write(DataBusKey.CargoFillRate, Component.FillLevel());
    }
}
