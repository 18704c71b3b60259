namespace VehicleDynamics
{
    /// <summary>
    /// One of a vehicle's doors.
    /// </summary>
    public class Door
    {
    }
}
