/*
 * Callback that receives the name of a bundle being loaded.
 */
namespace TellaDor.Services
{
    public delegate void LoadingBundle(string bundleName);
}
