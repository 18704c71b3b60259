namespace VehicleDynamics
{
    /// <summary>
    /// One of a vehicle's doors: open or closed.
    /// </summary>
    public class Door
    {
        public bool IsOpen;
    }
}
