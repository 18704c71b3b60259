/*
 * Settable message data shared by the HUD message types: text, icon and hideAt.
 */
namespace TellaDor.HUD
{
    public class HUDMessage : IHUDMessage
    {
        public string message { get; set; }

        public string icon { get; set; }

        public float hideAt { get; set; }
    }
}
