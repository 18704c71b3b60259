using Zenject;

namespace TrainingManager.Signals
{
    /// <summary>
    /// The editor's zoom: the height the 2D camera goes to.
    /// </summary>
    public class CameraSliderZoom : Signal<CameraSliderZoom, float>
    {
    }
}
