/*
 * The pivot's origin: LOCAL for the station's own pivots, REMOTE for the student vehicle's.
 */
namespace TellaDor.Services.AWSCamera
{
    public enum PIVOT_SOURCE
    {
        LOCAL,
        REMOTE
    }
}
