namespace TellaDor.Services
{
    /// <summary>
    /// Insets shown over the monitors, each in its rectangle in pixels.
    /// </summary>
    public interface ISpecialScreenService
    {
        void ShowScreen(SpecialScreenID id, int x, int y, int width, int height);

        void HideScreen(SpecialScreenID id);
    }
}
