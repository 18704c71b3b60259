namespace TellaDor.Services
{
    /// <summary>
    /// The replay's position: the recorded frame shown and the last one recorded.
    /// </summary>
    public interface ISceneReplayService
    {
        int CurrentReplayIndex { get; }

        int LastReplayIndex { get; }
    }
}
