using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;

namespace TellaDor.Services
{
    /// <summary>
    /// The spawn points an exercise registers followed by the scene's; the current one starts at
    /// the exercise's SPAWN_POINT (numbered from 1), else at the first, and moves on to the next in
    /// turn.
    /// </summary>
    public class SpawnPointService : ISpawnPointService
    {
        public const string SpawnPointParam = "SPAWN_POINT";

        [Inject] private IContextService _context;

        private readonly List<SpawnPointDescriptor> registered = new List<SpawnPointDescriptor>();
        private int current = -1;

        private List<SpawnPointDescriptor> All
        {
            get { return registered.Concat(Object.FindObjectsOfType<SpawnPointDescriptor>().Except(registered)).ToList(); }
        }

        public SpawnPointDescriptor CurrentSpawnPoint
        {
            get { return All.ElementAtOrDefault(Current); }
        }

        private int Current
        {
            get
            {
                string spawnPoint;
                if (current < 0)
                {
                    current = _context.OriginalExerciseParameteres.TryGetValue(SpawnPointParam, out spawnPoint) ? int.Parse(spawnPoint) - 1 : 0;
                }
                return current;
            }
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
            current = (Current + 1) % All.Count;
            return CurrentSpawnPoint;
        }

        /// <summary>
        /// The spawn point numbered from 1, as the SPAWN_POINT parameter numbers them.
        /// </summary>
        public SpawnPointDescriptor GetSpawnPointByIndex(int index)
        {
            return All.ElementAtOrDefault(index - 1);
        }

        public SpawnPointDescriptor NearestSpawnPoint(Transform transform)
        {
            return All.OrderBy(s => Vector3.Distance(s.transform.position, transform.position)).FirstOrDefault();
        }
    }
}
