namespace RouteCreator
{
    /// <summary>
    /// Where a route is edited: it holds the options panel a node opens for the route.
    /// </summary>
    public interface IRouteEditor
    {
        PanelController ItemOptionsPanel { get; set; }
    }
}
