using Zenject;

namespace TellaDor.Services
{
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
