// Stand-in for Vehicle Physics Pro: the vehicle controller, the vehicle base a trailer is driven by.
namespace VehiclePhysics
{
    public class VPVehicleController : VehicleBase
    {
    }
}
