using Zenject;

namespace TrainingManager.Signals
{
    /// <summary>
    /// The editor asks its camera for the orthographic view.
    /// </summary>
    public class CameraOrthoModeSignal : Signal<CameraOrthoModeSignal>
    {
    }
}
