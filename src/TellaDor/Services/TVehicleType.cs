/*
 * Two vehicle kinds; car is the default zero value.
 */
namespace TellaDor.Services
{
    public enum TVehicleType
    {
        car,
        emergency
    }
}
