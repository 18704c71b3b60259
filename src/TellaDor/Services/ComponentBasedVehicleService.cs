namespace TellaDor.Services
{
    /// <summary>
    /// The vehicle service of a vehicle assembled from its parts, whose colliders are the parts' own.
    /// </summary>
    public class ComponentBasedVehicleService : VehicleService
    {
    }
}
