using Zenject;

namespace TellaDor
{
    /// <summary>
    /// The exit button of a GUI control was pressed.
    /// </summary>
    public class ExitGUIControlSignal : Signal<ExitGUIControlSignal>
    {
    }

    /// <summary>
    /// A GUI control reports an error, with its text.
    /// </summary>
    public class ErrorGUIControlSignal : Signal<ErrorGUIControlSignal, string>
    {
    }
}
