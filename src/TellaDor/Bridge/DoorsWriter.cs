using System;
using TellaDor.Services;
using TellaDor.Services.Bus;
using VehicleDynamics;

namespace TellaDor.Bridge
{
    /// <summary>
    /// Writes the vehicle's doors: each one's state, and a bus's front door (the first) and
    /// whether any of its back doors (the others) is open.
    /// </summary>
    public class DoorsWriter : ComponentWriter<IDoors, DoorsWriter>
    {
        public static DoorsWriter Create(IDataBusService bus, IVehicleService vehicleService) => Create(bus, vehicleService.MainVehicle.Dynamics);

        public override void Write()
        {
            var doors = Component.DoorsOpen;
            Bus.Write(DataBusKey.Doors, doors);
            Bus.Write(DataBusKey.BusFrontDoor, doors.Length > 0 && doors[0]);
            Bus.Write(DataBusKey.BusBackDoors, doors.Length > 1 && Array.IndexOf(doors, true, 1) > 0);
        }
    }
}
