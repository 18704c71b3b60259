namespace VehicleDatabase
{
    /// <summary>
    /// The motor vehicle ids a preset is chosen for; the ids are those of the vehicle database.
    /// </summary>
    public static class MotorVehicleId
    {
    }
}
