using TellaDor.Services;
using TellaDor.Services.Bus;
using VehicleDynamics;

namespace TellaDor.Bridge
{
    public class DoorsWriter : ComponentWriter<IDoors, DoorsWriter>
    {
        public static DoorsWriter Create(IDataBusService bus, IVehicleService vehicleService) => Create(bus, vehicleService.MainVehicle.Dynamics);

        public override void Write() => Bus.Write(DataBusKey.Doors, Component.DoorsOpen);
    }
}
