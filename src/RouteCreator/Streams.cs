/*
 * Small value types passed through the node tree. ExpandStream and RebuildStream carry a lane and
 * point id downward, and RebuildStream also carries a rebuild index. Upstream carries the
 * originating node and ids back up. Because they are structs they are copied on each call, so
 * changes a node makes affect only its own copy.
 */
namespace RouteCreator
{

    public struct ExpandStream
    {

        public int LaneId { get; set; }
        public int PointId { get; set; }

        public ExpandStream(int laneId, int pointId)
        {
            LaneId = laneId;
            PointId = pointId;
        }
    }

    public struct RebuildStream
    {

        public int RebuildIndex { get; set; }
        public int LaneId { get; set; }
        public int PointId { get; set; }

        public RebuildStream(int rebuildIndex, int laneId, int pointId)
        {
            RebuildIndex = rebuildIndex;
            LaneId = laneId;
            PointId = pointId;
        }

        /// <summary>
        /// Index 0 with lane and point -1; each rebuild in RouteCreatorManager starts from this
        /// stream.
        /// </summary>
        public static RebuildStream CreateOriginStream()
        {
            return new RebuildStream(0, -1, -1);
        }

    }

    public struct Upstream
    {
        public Node Node { get; private set; }
        public int LaneId { get; set; }
        public int PointId { get; set; }
        
        public Upstream(Node node, int laneId, int pointId)
        {
            Node = node;
            LaneId = laneId;
            PointId = pointId;
        }

        /// <summary>
        /// Changes only this copy, which is why RouteVisor sets its own node on the copy that it
        /// then hands to its parent.
        /// </summary>
        public void SetUpstreamNode(Node node)
        {
            Node = node;
        }
    }


}
