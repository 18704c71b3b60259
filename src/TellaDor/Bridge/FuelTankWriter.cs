/*
 * Each Write copies the fuel tank's FillRate to the FillRate bus key.
 */
using TellaDor.Services.Bus;
using VehicleDynamics;

namespace TellaDor.Bridge
{
    public class FuelTankWriter : ComponentWriter<IFuelTank, FuelTankWriter>
    {
        public override void Write() => Bus.Write(DataBusKey.FillRate, Component.FillRate);
    }
}
