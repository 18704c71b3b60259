namespace TellaDor.HUD
{
    public interface IHUDMessage
    {
        string message { get; set; }
    }

    public class IndicationMessageData : IHUDMessage
    {
        public IndicationMessageData(string message, string icon)
        {
            this.message = message;
            this.icon = icon;
        }

        public string message { get; set; }

        public string icon { get; set; }
    }
}
