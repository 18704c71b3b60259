using UnityEngine;

namespace TellaDor.HUD
{
    /// <summary>
    /// A component that shows the messages its screen receives; a plain text becomes an indication.
    /// </summary>
    public abstract class AbstractHComponentWithMessagingSupport : AbstractHComponent
    {
        protected Color iconColor;

        public virtual void ShowMessage()
        {
            ShowMessage(string.Empty);
        }

        public virtual void ShowMessage(string message)
        {
            ShowMessage(new IndicationMessageData(message, string.Empty));
        }

        public virtual void ShowMessage(IHUDMessage message)
        {
        }

        public virtual void HideMessage()
        {
        }

        public virtual void HideMessage(IHUDMessage message)
        {
            HideMessage();
        }
    }
}
