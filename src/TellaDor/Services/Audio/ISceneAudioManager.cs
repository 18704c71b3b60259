namespace TellaDor.Services.Audio
{
    /// <summary>
    /// One part of the scene's sound, run by the scene audio service.
    /// </summary>
    public interface ISceneAudioManager
    {
        void Init();

        void Finish();
    }
}
