using System.Collections.Generic;
using UnityEngine;

namespace TrainingManager
{
    /// <summary>
    /// An exercise made with the Training Manager, as its template file holds it.
    /// </summary>
    public class TmExercise
    {
        /// <summary>
        /// The product the exercise was made for.
        /// </summary>
        public string Product;
        public List<TMGoal> Goals;
        public List<TMSpawnPoint> SpawnPoints = new List<TMSpawnPoint>();
        public List<TMTrigger> Triggers = new List<TMTrigger>();
        public List<TMScript> UserVehicleScripts = new List<TMScript>();
        public List<TMScript> RuntimeScripts = new List<TMScript>();
        public RouteCreator.Routes Routes = new RouteCreator.Routes();
        public List<RouteCreator.CircuitLineController> CircuitLines = new List<RouteCreator.CircuitLineController>();
        public List<RouteCreator.FreeRouteController> FreeRoutes = new List<RouteCreator.FreeRouteController>();
    }

    /// <summary>
    /// One script of an exercise object: the file it is read from and the method it becomes.
    /// </summary>
    public class TMScript
    {
        public string FileName;
        public string MethodName;
        public string Folder;
    }

    public static class TMScriptListExtensions
    {
        /// <summary>
        /// Adds the script unless one with the same file and method is already listed.
        /// </summary>
        public static void AddWithCheck(this List<TMScript> scripts, TMScript script)
        {
            if (!scripts.Exists(s => s.FileName == script.FileName && s.MethodName == script.MethodName))
            {
                scripts.Add(script);
            }
        }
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
