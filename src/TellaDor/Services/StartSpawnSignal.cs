/*
 * Zenject signal with no payload; subscribers learn only that it fired.
 */
using Zenject;

namespace TellaDor.Services
{
    public class StartSpawnSignal : Signal<StartSpawnSignal>
    {
    }
}
