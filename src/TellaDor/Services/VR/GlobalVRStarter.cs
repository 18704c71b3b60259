using Zenject;

namespace TellaDor.Services.VR
{
    /// <summary>
    /// Starts the global VR service once the project context is built.
    /// </summary>
    public class GlobalVRStarter : IInitializable
    {
        [Inject] private IGlobalVRService _globalVrService;

        public void Initialize()
        {
            _globalVrService.GlobalInitialization();
        }
    }
}
