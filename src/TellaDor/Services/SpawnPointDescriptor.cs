using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>
    /// Marks a place of the scene where the user vehicle can be spawned.
    /// </summary>
    public class SpawnPointDescriptor : MonoBehaviour
    {
        public Vector3 CalculatedSpawnPoint => transform.position;
    }
}
