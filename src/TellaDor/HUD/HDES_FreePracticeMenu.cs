/*
 * Free practice menu references: the vertical list layout plus accept and cancel controls.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_FreePracticeMenu : AbstractHComponentDescriptor
    {
        public VerticalLayoutGroup GridGameObject;
        public Selectable AcceptButton;
        public Selectable CancelButton;
    }
}
