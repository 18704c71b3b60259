/*
 * Loads scenes additively, raises an event with a scenery name when it is loaded, and reports the
 * load source.
 */
namespace TellaDor.Services
{
    public interface IGlobalSceneryService
    {
        LoadFromSource LoadSceneFrom { get; }

        event System.Action<string> OnSceneryLoaded;

        void LoadSceneAdditive(string scene);
    }
}
