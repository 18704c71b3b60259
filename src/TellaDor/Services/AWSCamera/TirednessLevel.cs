/*
 * Four tiredness levels: NONE, then LOW, MEDIUM and HIGH.
 */
namespace TellaDor.Services.AWSCamera
{
    public enum TirednessLevel
    {
        NONE,
        LOW,
        MEDIUM,
        HIGH
    }
}
