/*
 * A single message entry: an icon image and the message text.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_IG_MessagePanelPrefab : AbstractHComponentDescriptor
    {
        public Image icon;
        public Text message;
    }

}
