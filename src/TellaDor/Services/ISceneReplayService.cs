using Zenject;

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

    /// <summary>
    /// Shows one recorded frame per frame, from the first to the last one recorded; the last is
    /// set when the recording loads.
    /// </summary>
    public class SceneReplayService : ISceneReplayService, ITickable
    {
        public int CurrentReplayIndex { get; private set; }

        public int LastReplayIndex { get; set; }

        public void Tick()
        {
            if (CurrentReplayIndex < LastReplayIndex)
            {
                CurrentReplayIndex++;
            }
        }
    }
}
