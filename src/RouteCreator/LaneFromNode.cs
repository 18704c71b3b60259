namespace RouteCreator
{
    /// <summary>
    /// The lane a route starts on, from the point chosen on it.
    /// </summary>
    public class LaneFromNode : Lane
    {
    }
}
