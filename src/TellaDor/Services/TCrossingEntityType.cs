/*
 * Eight kinds of crossing entity; pedestrian is the default zero value.
 */
namespace TellaDor.Services
{
    public enum TCrossingEntityType
    {
        pedestrian,
        animal,
        bicycle,
        tornado,
        dog,
        horse,
        cow,
        pig
    }
}
