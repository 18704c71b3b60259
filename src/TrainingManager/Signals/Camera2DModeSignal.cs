using Zenject;

namespace TrainingManager.Signals
{
    /// <summary>
    /// The editor asks its camera for the 2D map view.
    /// </summary>
    public class Camera2DModeSignal : Signal<Camera2DModeSignal>
    {
    }
}
