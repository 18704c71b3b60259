using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD.Prefabs
{
    /// <summary>
    /// The popup that blocks the exercise until it is accepted: a title, a message and the accept
    /// button.
    /// </summary>
    [ResourceAsset("DefaultBlockPopupPrefab")]
    public class DefaultBlockPopupPrefab : IResourceBuilder
    {
        public Object Build()
        {
            SimplePopup popup = HudPrefabs.Screen<SimplePopup>("DefaultBlockPopupPrefab");
            popup.titleLabel = HudPrefabs.Child(popup, "Title").AddComponent<Text>();
            popup.messageLabel = HudPrefabs.Child(popup, "Message").AddComponent<Text>();
            HudPrefabs.Button<HDialogButton>(popup, "AcceptButton", "Locution_Accept").DialogSignal = DIALOG_SIGNAL.ACCEPT;
            return popup.gameObject;
        }
    }
}
