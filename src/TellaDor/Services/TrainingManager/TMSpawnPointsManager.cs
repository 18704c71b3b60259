using System.Collections.Generic;
using TrainingManager;
using UnityEngine;

namespace TellaDor.Services.TrainingManager
{
    /// <summary>
    /// The spawn points of the exercise open in the editor.
    /// </summary>
    public class TMSpawnPointsManager
    {
        private readonly List<TMSpawnPoint> _spawnPoints;

        public TMSpawnPointsManager(List<TMSpawnPoint> spawnPoints)
        {
            _spawnPoints = spawnPoints;
        }

        /// <summary>
        /// The last spawn point becomes the first and the initial one, facing the angle.
        /// </summary>
        public void SwapLastToFirstAndSetAsInitial(Vector3 angle)
        {
            var last = _spawnPoints[_spawnPoints.Count - 1];
            _spawnPoints.RemoveAt(_spawnPoints.Count - 1);
            _spawnPoints.Insert(0, last);
            _spawnPoints.ForEach(spawnPoint => spawnPoint.InitialSpawnPoint = spawnPoint == last);
            last.Angle = angle;
        }
    }
}
