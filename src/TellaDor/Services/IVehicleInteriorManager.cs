namespace TellaDor.Services
{
    /// <summary>
    /// Lays out the main vehicle's interior items for the camera view.
    /// </summary>
    public interface IVehicleInteriorManager
    {
    }
}
