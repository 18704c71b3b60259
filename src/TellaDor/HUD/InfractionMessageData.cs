/*
 * Message that sets only its text, so icon stays null and hideAt stays 0.
 */
namespace TellaDor.HUD
{
    public class InfractionMessageData : HUDMessage
    {
        public InfractionMessageData(string message)
        {
            this.message = message;
        }
    }
}
