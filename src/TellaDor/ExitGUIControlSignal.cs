using Zenject;

namespace TellaDor
{
    /// <summary>
    /// The exit button of a GUI control was pressed.
    /// </summary>
    public class ExitGUIControlSignal : Signal<ExitGUIControlSignal>
    {
    }
}
