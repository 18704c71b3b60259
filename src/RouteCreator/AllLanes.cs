namespace RouteCreator
{
    /// <summary>
    /// A marker on every point of every lane, where a route can start.
    /// </summary>
    public class AllLanes : Node
    {
        protected internal override void Expand(ExpandStream expandStream)
        {
            for (int laneId = 0; laneId < lanes.Length; laneId++)
            {
                for (int pointId = 0; pointId < lanes[laneId].points.Length; pointId++)
                {
                    var leaf = Create<AlignLeaf>();
                    leaf.Expand(new ExpandStream(laneId, pointId));
                    RegisterUpstreamHandler(leaf, upstream => SendUpstream(upstream.LaneId, upstream.PointId));
                }
            }
        }
    }
}
