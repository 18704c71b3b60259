using System.Collections.Generic;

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
        public List<RouteCreator.CircuitLineController> CircuitLines = new List<RouteCreator.CircuitLineController>();
        public List<RouteCreator.FreeRouteController> FreeRoutes = new List<RouteCreator.FreeRouteController>();
    }
}
