namespace RouteCreator
{
    /// <summary>
    /// The point chosen as the route's end, marked and waiting for its confirmation.
    /// </summary>
    public class LastPoint : Node
    {
        protected internal override void Expand(ExpandStream expandStream)
        {
            Create<Leaf>().Expand(expandStream);
            var confirmPopup = Create<ConfirmPopup>();
            confirmPopup.Expand(expandStream);
            RegisterUpstreamHandler(confirmPopup, confirmed => SendUpstream(expandStream.LaneId, expandStream.PointId));
        }
    }
}
