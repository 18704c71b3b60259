using Zenject;

namespace TrainingManager.Signals
{
    /// <summary>
    /// Lets the editor's camera move with the input, or holds it still.
    /// </summary>
    public class CameraEnableMovement : Signal<CameraEnableMovement, bool>
    {
    }
}
