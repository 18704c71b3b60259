/*
 * Five camera states; DRIVING is the default zero value.
 */
namespace TellaDor.Services
{
    public enum TCameraState
    {
        DRIVING,
        EXTERNAL,
        CINEMATIC,
        SCENE,
        TRAFFIC
    }
}
