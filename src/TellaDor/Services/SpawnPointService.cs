using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>
    /// Keeps the scene's spawn points, with those an exercise registers; the default is the first
    /// in the scene, or the first registered when the scene has none.
    /// </summary>
    public class SpawnPointService : ISpawnPointService
    {
        private readonly List<SpawnPointDescriptor> registered = new List<SpawnPointDescriptor>();

        public void RegisterTrainingManagerSpawnPoint(global::TrainingManager.TMSpawnPoint spawnPoint)
        {
            var descriptor = new GameObject(spawnPoint.Name).AddComponent<SpawnPointDescriptor>();
            descriptor.transform.position = spawnPoint.Position;
            descriptor.transform.eulerAngles = spawnPoint.Angle;
            registered.Add(descriptor);
        }

        public SpawnPointDescriptor GetSpawnPointDefault()
        {
            return Object.FindObjectsOfType<SpawnPointDescriptor>().Except(registered).FirstOrDefault() ?? registered.FirstOrDefault();
        }
    }
}
