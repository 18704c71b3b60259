// Stand-in for the vehicle physics: the manual gearbox's state beyond its gear, whose changes take no time.
namespace VehicleDynamics
{
    public partial class Vehicle
    {
        public bool IsShifting() => false;

        public bool IsTemporalMode => false;
    }
}
