/*
 * Indication message with an optional atlas; the longer constructor reuses the short one for text
 * and icon, then sets atlas and hideAt.
 */
namespace TellaDor.HUD
{
    public class IndicationMessageData : HUDMessage
    {
        public IndicationMessageData(string message, string icon)
        {
            this.message = message;
            this.icon = icon;
        }

        public IndicationMessageData(string message, string icon, string atlas, float hideAt) : this(message, icon)
        {
            this.atlas = atlas;
            this.hideAt = hideAt;
        }

        public string atlas { get; set; }
    }
}
