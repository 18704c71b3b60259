/*
 * Read-only title and message for a popup; SimplePopup localizes both.
 */
namespace TellaDor.HUD
{
    public interface IPopupData
    {
        string title { get; }

        string message { get; }
    }
}
