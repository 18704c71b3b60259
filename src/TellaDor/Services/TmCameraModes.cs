namespace TellaDor.Services
{
    /// <summary>
    /// The Training Manager editor camera's views: the map from above and the free flight.
    /// </summary>
    public enum TmCameraModes
    {
        Mode2D,
        Mode3D
    }
}
