/*
 * A spawn point of an exercise: its name, position, angle, whether it is the initial one, and its
 * scripts.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TrainingManager
{
    public class TMSpawnPoint
    {
        public string Name;
        public Vector3 Position;
        public Vector3 Angle;
        public bool InitialSpawnPoint;
        public List<TMScript> Scripts = new List<TMScript>();
    }
}
