namespace TellaDor.Services
{
    /// <summary>
    /// The product's monitors: one logic screen each, rendered in one window per monitor when
    /// there are several.
    /// </summary>
    public interface IGlobalCameraService
    {
        bool IsMultiDisplay();

        int NumLogicScreens();
    }
}
