namespace RouteCreator
{
    /// <summary>
    /// A lane from a point on: a marker on each later point where the route can end, and the
    /// connectors at its end to go on. On the way up it adds its stretch of points to the route.
    /// </summary>
    public class Lane : Node
    {
        private int _laneId;
        private int _fromId;

        protected virtual bool ShowsPoints => true;

        protected internal override void Expand(ExpandStream expandStream)
        {
            _laneId = expandStream.LaneId;
            _fromId = expandStream.PointId;
            int lastId = lanes[_laneId].points.Length - 1;
            for (int pointId = _fromId + 1; ShowsPoints && pointId <= lastId; pointId++)
            {
                var leaf = Create<Leaf>();
                leaf.Expand(new ExpandStream(_laneId, pointId));
                RegisterUpstreamHandler(leaf, OnLastPointChosen);
            }
            var connectors = Create<Connectors>();
            connectors.Expand(new ExpandStream(_laneId, lastId));
            RegisterUpstreamHandler(connectors, upstream => AddAndSendUp(lastId));
        }

        private void OnLastPointChosen(Upstream upstream)
        {
            CollapseChildren();
            var lastPoint = Create<LastPoint>();
            lastPoint.Expand(new ExpandStream(upstream.LaneId, upstream.PointId));
            RegisterUpstreamHandler(lastPoint, confirmed => AddAndSendUp(confirmed.PointId));
        }

        private void AddAndSendUp(int toId)
        {
            route.Add(lanes[_laneId], _laneId, _fromId, toId);
            SendUpstream(_laneId, _fromId);
        }
    }
}
