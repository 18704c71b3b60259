/*
 * Message panel: a vertical layout and the prefab object used for each message.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_IG_MessagePanel : AbstractHComponentDescriptor
    {
        public VerticalLayoutGroup verticalLayout;
        public GameObject messagePanelPrefab;
    }
}
