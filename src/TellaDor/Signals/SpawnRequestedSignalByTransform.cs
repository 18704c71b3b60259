using UnityEngine;
using Zenject;

namespace TellaDor.Signals
{
    /// <summary>
    /// Asks for the user vehicle to be placed at a transform.
    /// </summary>
    public class SpawnRequestedSignalByTransform : Signal<SpawnRequestedSignalByTransform, Transform>
    {
    }
}
