/*
 * Places content can be loaded from; asset bundles are the only one.
 */
namespace TellaDor.Services
{
    public enum LoadFromSource
    {
        Bundle
    }
}
