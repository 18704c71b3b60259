namespace RouteCreator
{
    /// <summary>
    /// A free route node whose saved settings can be read and replaced.
    /// </summary>
    public interface INodeSettingsAccesible
    {
        FreeRouteNode.Settings settings { get; set; }
    }
}
