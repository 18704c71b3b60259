/*
 * Four breathalyzer levels: NONE, then LOW, MEDIUM and HIGH.
 */
namespace TellaDor.Services.AWSCamera
{
    public enum BreathalyzerLevel
    {
        NONE,
        LOW,
        MEDIUM,
        HIGH
    }
}
