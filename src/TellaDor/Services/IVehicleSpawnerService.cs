/*
 * Spawns come in three forms: default placement, an explicit position and rotation, or a spawn
 * point by index. There is also a move to the nearest point.
 */
using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>
    /// Places the user vehicle.
    /// </summary>
    public interface IVehicleSpawnerService : ISceneService
    {
        void RequestSpawn();

        void RequestSpawnAt(Vector3 position, Quaternion rotation);

        void RequestSpawnAt(int index);

        void SpawnToTheNearestPoint();
    }
}
