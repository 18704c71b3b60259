namespace TellaDor.HUD
{
    /// <summary>
    /// A message for the HUD: its text, the icon shown with it ("icon:name", "anim:key" or a sprite
    /// name) and the seconds after which it hides (0 or less: the panel's own time).
    /// </summary>
    public interface IHUDMessage
    {
        string message { get; set; }

        string icon { get; set; }

        float hideAt { get; set; }
    }

    public class HUDMessage : IHUDMessage
    {
        public string message { get; set; }

        public string icon { get; set; }

        public float hideAt { get; set; }
    }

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

    public class InfractionMessageData : HUDMessage
    {
        public InfractionMessageData(string message)
        {
            this.message = message;
        }
    }

    public class PedalIndicationMessageData : HUDMessage
    {
    }
}
