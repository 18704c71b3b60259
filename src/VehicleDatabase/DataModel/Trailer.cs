/*
 * A stored vehicle record of the trailer kind, adding nothing to Vehicle.
 */
namespace VehicleDatabase.DataModel
{
    public class Trailer : Vehicle
    {
    }
}
