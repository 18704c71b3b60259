/// <summary>
/// The windscreen wipers.
/// </summary>
public interface IVehicleWiperManager
{
    /// <summary>
    /// The wipers' speed step, 0 when stopped.
    /// </summary>
    int GetWiperStatus();

    /// <summary>
    /// The wipers start, with their animation, and stop.
    /// </summary>
    event System.Action<UnityEngine.Animator> OnPlayWiper;

    event System.Action OnStopWiper;
}
