using System.Collections.Generic;
using UnityEngine;

namespace TrainingManager
{
    /// <summary>
    /// An exercise made with the Training Manager, as its template file holds it.
    /// </summary>
    public class TmExercise
    {
        public List<TMGoal> Goals;
        public List<TMSpawnPoint> SpawnPoints = new List<TMSpawnPoint>();
        public List<TMTrigger> Triggers = new List<TMTrigger>();
        public List<TMScript> UserVehicleScripts = new List<TMScript>();
        public List<TMScript> RuntimeScripts = new List<TMScript>();
        public RouteCreator.Routes Routes = new RouteCreator.Routes();
    }

    /// <summary>
    /// One script of an exercise object: the file it is read from and the method it becomes.
    /// </summary>
    public class TMScript
    {
        public string FileName;
        public string MethodName;
    }

    public class TMSpawnPoint
    {
        public string Name;
        public Vector3 Position;
        public Vector3 Angle;
        public bool InitialSpawnPoint;
        public List<TMScript> Scripts = new List<TMScript>();
    }

    public class TMTrigger
    {
        public string Name;
        public Vector3 Position;
        public Vector3 Angle;
        public Vector3 Size;
        public string HaloType;
        public bool Visible;
        public bool Enabled = true;
        public List<TMScript> Scripts = new List<TMScript>();
    }
}
