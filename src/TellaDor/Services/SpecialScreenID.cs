/*
 * Identifies extra screens; SpecialScreenService keys its shown rectangles by it.
 */
namespace TellaDor.Services
{
    public enum SpecialScreenID
    {
        PassengerCam
    }
}
