/*
 * Three difficulty levels; Easy is the default zero value.
 */
namespace TellaDor.Services
{
    public enum TDifficulty
    {
        Easy,
        Medium,
        Hard
    }
}
