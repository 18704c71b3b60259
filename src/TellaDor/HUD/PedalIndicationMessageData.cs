/*
 * Pedal indication message: a HUDMessage with no members of its own.
 */
namespace TellaDor.HUD
{
    public class PedalIndicationMessageData : HUDMessage
    {
    }
}
