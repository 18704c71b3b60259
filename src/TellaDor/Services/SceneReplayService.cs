using TellaDor.Services.Replay;
using Zenject;

namespace TellaDor.Services
{
    /// <summary>
    /// Shows one recorded frame per frame, from the first to the last one recorded in the replay
    /// file, once the file is read.
    /// </summary>
    public class SceneReplayService : ISceneReplayService, ITickable
    {
        [Inject] private ReplayFileManager _replayFile;

        public int CurrentReplayIndex { get; private set; }

        public int LastReplayIndex => _replayFile.LastFrame;

        public void Tick()
        {
            if (CurrentReplayIndex < LastReplayIndex)
            {
                CurrentReplayIndex++;
            }
        }
    }
}
