/*
 * A stored vehicle record of the motor kind, adding nothing to Vehicle.
 */
namespace VehicleDatabase.DataModel
{
    public class MotorVehicle : Vehicle
    {
    }
}
