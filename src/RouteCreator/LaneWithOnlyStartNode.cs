namespace RouteCreator
{
    /// <summary>
    /// A route started on the last point of a lane: only the lane's connectors go on from it.
    /// </summary>
    public class LaneWithOnlyStartNode : Lane
    {
        protected override bool ShowsPoints => false;
    }
}
