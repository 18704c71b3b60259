/*
 * Whether closing popups closes only the last one or all of them.
 */
namespace TellaDor.Services
{
    public enum POPUP_CLOSE_MODE
    {
        LAST,
        ALL
    }
}
