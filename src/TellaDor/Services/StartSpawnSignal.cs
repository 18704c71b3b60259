using Zenject;

namespace TellaDor.Services
{
    public class StartSpawnSignal : Signal<StartSpawnSignal>
    {
    }

    public class EndSpawnSignal : Signal<EndSpawnSignal>
    {
    }

    public enum StringSubstitutionKeys
    {
        Remarks
    }
}
