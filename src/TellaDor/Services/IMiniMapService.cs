using TellaDor.HUD;

namespace TellaDor.Services
{
    /// <summary>
    /// The minimap of the scene with the vehicles on it, configured by the panel that shows it.
    /// </summary>
    public interface IMiniMapService : ISceneService
    {
        void SetMinimapConfig(IHComponentDescriptor descriptor);
    }
}
