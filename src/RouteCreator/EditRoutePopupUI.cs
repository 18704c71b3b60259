using UnityEngine;

namespace RouteCreator
{
    /// <summary>
    /// The window of the route's options popup.
    /// </summary>
    public class EditRoutePopupUI : MonoBehaviour
    {
        public void Close()
        {
            gameObject.SetActive(false);
        }
    }
}
