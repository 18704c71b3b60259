using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>
    /// The scene's spawn points followed by those an exercise registers; the current one starts at
    /// the first and moves on to the next in turn.
    /// </summary>
    public class SpawnPointService : ISpawnPointService
    {
        private readonly List<SpawnPointDescriptor> registered = new List<SpawnPointDescriptor>();
        private int current;

        private List<SpawnPointDescriptor> All
        {
            get { return Object.FindObjectsOfType<SpawnPointDescriptor>().Except(registered).Concat(registered).ToList(); }
        }

        public SpawnPointDescriptor CurrentSpawnPoint
        {
            get { return All.ElementAtOrDefault(current); }
        }

        public void RegisterTrainingManagerSpawnPoint(global::TrainingManager.TMSpawnPoint spawnPoint)
        {
            var descriptor = new GameObject(spawnPoint.Name).AddComponent<SpawnPointDescriptor>();
            descriptor.transform.position = spawnPoint.Position;
            descriptor.transform.eulerAngles = spawnPoint.Angle;
            registered.Add(descriptor);
        }

        public SpawnPointDescriptor GetSpawnPointDefault()
        {
            return All.FirstOrDefault();
        }

        public SpawnPointDescriptor NextSpawnPoint()
        {
            current = (current + 1) % All.Count;
            return CurrentSpawnPoint;
        }

        public SpawnPointDescriptor GetSpawnPointByIndex(int index)
        {
            return All.ElementAtOrDefault(index);
        }

        public SpawnPointDescriptor NearestSpawnPoint(Transform transform)
        {
            return All.OrderBy(s => Vector3.Distance(s.transform.position, transform.position)).FirstOrDefault();
        }
    }
}
