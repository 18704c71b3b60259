using Zenject;

namespace TellaDor
{
    /// <summary>
    /// A GUI control reports an error, with its text.
    /// </summary>
    public class ErrorGUIControlSignal : Signal<ErrorGUIControlSignal, string>
    {
    }
}
