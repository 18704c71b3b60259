namespace TellaDor.Vehicles
{
    /// <summary>
    /// Marks the user's vehicle as a pickup, whose differential lock the driver works, and
    /// whether its dashboard shows the inclinometer.
    /// </summary>
    public class UserVehiclePickup : BaseUserVehicleBehaviour
    {
        public bool activeInclinometer;
    }
}
