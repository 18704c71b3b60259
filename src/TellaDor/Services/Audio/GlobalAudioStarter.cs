using Zenject;

namespace TellaDor.Services.Audio
{
    /// <summary>
    /// Starts the global audio service once the project context is built.
    /// </summary>
    public class GlobalAudioStarter : IInitializable
    {
        [Inject] private IGlobalAudioService _globalAudioService;

        public void Initialize()
        {
            _globalAudioService.GlobalInitialization();
        }
    }
}
