/*
 * Contract for a HUD part that shows one IHUDMessage and hides it again.
 */
namespace TellaDor.HUD
{
    public interface ICanShowMessages
    {
        void ShowMessage(IHUDMessage message);

        void HideMessage();
    }
}
