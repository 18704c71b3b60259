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

    /// <summary>
    /// Asks for the user vehicle to be placed at a position and rotation.
    /// </summary>
    public class SpawnRequestedSignalByVectorQuaternion : Signal<SpawnRequestedSignalByVectorQuaternion, Vector3, Quaternion>
    {
    }
}
