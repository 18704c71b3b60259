/*
 * Adds no members; it is ICustomArrayProvidable under a second name.
 */
namespace RouteCreator
{
    public interface ICustomArrayProvidable1 : ICustomArrayProvidable
    {
    }
}
