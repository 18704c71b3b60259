using Zenject;

namespace TellaDor
{
    /// <summary>
    /// The network session of the simulator is closing.
    /// </summary>
    public class SimClosingNetSessionSignal : Signal<SimClosingNetSessionSignal>
    {
    }
}
