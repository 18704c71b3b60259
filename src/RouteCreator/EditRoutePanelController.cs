namespace RouteCreator
{
    /// <summary>
    /// The panel of the route's options popup.
    /// </summary>
    public class EditRoutePanelController : PanelController
    {
    }
}
