using Zenject;

namespace TrainingManager.Signals
{
    /// <summary>
    /// The editor asks its camera for the 3D fly view.
    /// </summary>
    public class Camera3DModeSignal : Signal<Camera3DModeSignal>
    {
    }
}
