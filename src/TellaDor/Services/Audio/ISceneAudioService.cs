using TellaDor.Services.Audio.Managers;

namespace TellaDor.Services.Audio
{
    /// <summary>
    /// The exercise's sounds: builds the vehicle's audio managers and runs them while it lasts.
    /// </summary>
    public interface ISceneAudioService : ISceneService
    {
        void RegisterManager(BaseAudioManager manager);
    }
}
