/*
 * Categories under which InfractionService keeps one counter each.
 */
namespace TellaDor.Services.Infraction
{
    public enum Category
    {
        InfractionCategory,
        Security,
        Efficiency
    }
}
