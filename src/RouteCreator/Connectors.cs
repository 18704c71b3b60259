using System.Linq;

namespace RouteCreator
{
    /// <summary>
    /// The connectors leaving a lane, each a marker at the start of the lane it leads to. The
    /// chosen one opens that lane, and on the way up adds its own points to the route.
    /// </summary>
    public class Connectors : Node
    {
        private TSLaneConnector _chosen;
        private int _laneId;

        protected internal override void Expand(ExpandStream expandStream)
        {
            _laneId = expandStream.LaneId;
            foreach (var connector in lanes[expandStream.LaneId].connectors)
            {
                var leaf = Create<AlignLeaf>();
                leaf.Expand(new ExpandStream(connector.nextLane, 0));
                RegisterUpstreamHandler(leaf, OnConnectorChosen);
            }
        }

        private void OnConnectorChosen(Upstream upstream)
        {
            _chosen = lanes[_laneId].connectors.First(c => c.nextLane == upstream.LaneId);
            CollapseChildren();
            var lane = Create<Lane>();
            lane.Expand(new ExpandStream(_chosen.nextLane, 0));
            RegisterUpstreamHandler(lane, OnLaneBuilt);
        }

        private void OnLaneBuilt(Upstream upstream)
        {
            route.Add(_chosen);
            SendUpstream(_laneId, -1);
        }
    }
}
