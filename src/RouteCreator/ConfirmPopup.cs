using UnityEngine.UI;

namespace RouteCreator
{
    /// <summary>
    /// Asks to confirm the route's last point: accepting sends the confirmation up, cancelling
    /// closes the popup.
    /// </summary>
    public class ConfirmPopup : Node
    {
        public Button acceptButton;
        public Button cancelButton;

        protected internal override void Expand(ExpandStream expandStream)
        {
            transform.SetParent(Canvas.transform, false);
            acceptButton.onClick.AddListener(() => SendUpstream(expandStream.LaneId, expandStream.PointId));
            cancelButton.onClick.AddListener(() => gameObject.SetActive(false));
        }
    }
}
