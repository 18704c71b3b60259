using UnityEngine;
using Zenject;

namespace TellaDor.Signals
{
    /// <summary>
    /// Asks for the user vehicle to be placed at a position and rotation.
    /// </summary>
    public class SpawnRequestedSignalByVectorQuaternion : Signal<SpawnRequestedSignalByVectorQuaternion, Vector3, Quaternion>
    {
    }
}
