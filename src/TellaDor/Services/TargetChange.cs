/*
 * Callback receiving a DriverTargetService target key and an ITargetValue for it.
 */
namespace TellaDor.Services
{
    public delegate void TargetChange(DriverTargetService.TargetKey targetType, ITargetValue targetValue);
}
