using TellaDor.HUD;

namespace TellaDor.Services
{
    public interface IGUIService
    {
        void ShowMessage(IHUDMessage message);
    }
}
