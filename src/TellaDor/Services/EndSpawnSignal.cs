/*
 * A Zenject signal with no payload, marking the end of spawning.
 */
using Zenject;

namespace TellaDor.Services
{
    public class EndSpawnSignal : Signal<EndSpawnSignal>
    {
    }
}
