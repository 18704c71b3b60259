/*
 * Builds and drives the route parts of a training exercise. When the exercise defines a
 * user-vehicle route, it creates an out-of-route manager and an instructions manager that share
 * the main vehicle's transform. When it defines traffic routes, it creates a traffic route
 * manager. The step manager calls InitializeInScene once, then Update every frame, then
 * FinalizeInScene. PlayTrafficRoute and StopTrafficRoute start or stop a named traffic route
 * between those calls.
 */
using Zenject;
using RouteCreator;
using TellaDor.Services.Locutions;
using Traffic;
using VehicleDynamics;

namespace TellaDor.Services.TrainingManager

{
    public class RouteTMStep : BaseTrainingManagerStep
    {
        [Inject] private IVehicleService vehicleService;
        [Inject] private IVehicleSpawnerService vehicleSpawner;
        [Inject] private IGlobalLocutionService locutionService;
        [Inject] private IGUIService guiService;
        [Inject] private ITrafficService trafficeService;

        [Inject] private ILocalizationService localizationService;
        [Inject] private ICoroutineService coroutineService;
        

        private OutOfRouteManager outOfRouteManager;
        private InstructionsManager instructionsManager;
        private TrafficRouteManager trafficeRouteManager;

        /// <summary>
        /// The step manager sorts the added steps by this value before initializing them.
        /// </summary>
        public override int GetOrder()
        {
            return 1;
        }

        /// <summary>
        /// The step is kept only if the user route has points or traffic routes exist; otherwise it
        /// is never created, injected or updated.
        /// </summary>
        public override bool ShouldAddStep(IExerciseConfiguration exerciseConfiguration)
        {
            Routes routes = exerciseConfiguration.ExerciseTemplate.TrainingManagerExercise.Routes;

            return routes.userVehicle.HasPoints || routes.HasTrafficRoutes;
        }

        public override void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            Routes routes = exerciseConfiguration.ExerciseTemplate.TrainingManagerExercise.Routes;
            Route route = routes.userVehicle;

            // Both user-route managers are created together and only when the route has points, so
            // Update and FinalizeInScene check them for null in traffic-only exercises.
            if(route.HasPoints)
            {
                IVehicleTransform vehicleTransform = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IVehicleTransform>();
                global::TrainingManager.TmExercise traininManagerExercise = exerciseConfiguration.ExerciseTemplate.TrainingManagerExercise;

                outOfRouteManager = new OutOfRouteManager(route, vehicleTransform, vehicleSpawner, traininManagerExercise, guiService, localizationService, coroutineService);
                instructionsManager = new InstructionsManager(route, vehicleService, vehicleTransform, locutionService, guiService, localizationService);
            }

            if(routes.HasTrafficRoutes)
            {
                trafficeRouteManager = new TrafficRouteManager(routes.GetTrafficRoutes(), trafficeService, coroutineService);
            }
        }

        /// <summary>
        /// Valid only when the exercise has traffic routes, since the traffic manager is created
        /// only then, and only for a route name that exists.
        /// </summary>
        public void PlayTrafficRoute(string routeName)
        {
            trafficeRouteManager.Play(routeName);
        }

        public void StopTrafficRoute(string routeName)
        {
            trafficeRouteManager.Stop(routeName);
        }

        public override void Update()
        {
            // Route checks and instructions pause while the main vehicle is being spawned.
            if (vehicleService.IsSpawning)
                return;

            if(outOfRouteManager != null)
            {
                outOfRouteManager.Update();
            }

            if(instructionsManager != null)
            {
                instructionsManager.Update();
            }
        }

        public override void FinalizeInScene()
        {
            if(instructionsManager != null)
            {
                instructionsManager.Finish();
            }

            if (trafficeRouteManager != null)
            {
                trafficeRouteManager.Finish();
            }
        }
    }
}
