/// <summary>
/// The windscreen wipers.
/// </summary>
public interface IVehicleWiperManager
{
    /// <summary>
    /// The wipers' speed step, 0 when stopped.
    /// </summary>
    int GetWiperStatus();
}
