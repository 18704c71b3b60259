using UnityEngine.UI;

namespace RouteCreator
{
    /// <summary>
    /// The options of a finished route, shown as the editor's options panel: editing it sends the
    /// request up.
    /// </summary>
    public class EditRoutePopup : Node
    {
        public EditRoutePanelController panel;
        public Button editButton;

        protected internal override void Expand(ExpandStream expandStream)
        {
            transform.SetParent(Canvas.transform, false);
            routeEditor.ItemOptionsPanel = panel;
            editButton.onClick.AddListener(() => SendUpstream(expandStream.LaneId, expandStream.PointId));
        }
    }
}
