using System;

namespace RouteCreator
{
    /// <summary>
    /// The top of a route's editing tree: it starts a route on the lanes and, once its last
    /// point is confirmed, puts the parts its children added in order and completes the route.
    /// </summary>
    public class Root : Node
    {
        public event Action<Route> onRouteCompleted;

        protected internal override void Expand(ExpandStream expandStream)
        {
            CollapseChildren();
            route.BeReadyForANewRoute();
            var allLanes = Create<AllLanes>();
            allLanes.Expand(expandStream);
            RegisterUpstreamHandler(allLanes, OnStartChosen);
        }

        private void OnStartChosen(Upstream upstream)
        {
            CollapseChildren();
            Lane lane = upstream.PointId == lanes[upstream.LaneId].points.Length - 1 ? (Lane)Create<LaneWithOnlyStartNode>() : Create<LaneFromNode>();
            lane.Expand(new ExpandStream(upstream.LaneId, upstream.PointId));
            RegisterUpstreamHandler(lane, OnRouteBuilt);
        }

        private void OnRouteBuilt(Upstream upstream)
        {
            CollapseChildren();
            route.Reverse();
            onRouteCompleted?.Invoke(route);
        }

        public void RebuildWithRouteVisor(RebuildStream rebuildStream)
        {
            CollapseChildren();
            var routeVisor = Create<RouteVisor>();
            routeVisor.Expand(new ExpandStream(rebuildStream.LaneId, rebuildStream.PointId));
            RegisterUpstreamHandler(routeVisor, upstream => Expand(new ExpandStream(-1, -1)));
        }

        public void RebuildWithEditableLanes(RebuildStream rebuildStream)
        {
            Expand(new ExpandStream(rebuildStream.LaneId, rebuildStream.PointId));
        }
    }
}
