/*
 * Connects the editor's exercise data to a tree of route-editing nodes. It hands a route and a
 * route editor to the dependency solver, builds a Root node through it, and listens for that root
 * to report a completed route. Every rebuild or creation first collapses the previous root. A
 * completed route becomes either a new traffic route, when CreateTrafficRoute has set vehicle
 * types, or the replacement user-vehicle route.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TellaDor.Services;
using UnityEngine;
using Zenject;

namespace RouteCreator
{
    public class RouteCreatorManager : MonoBehaviour
    {

        [SerializeField] DependencySolver dependencySolver;

        [Inject] ITrainingManagerEditorGlobalService globalService;

        public event Action<Route> onUserVehicleRouteCompleted;

        /// <summary>
        /// Set only between CreateTrafficRoute and the next completed route; RouteCompletedHandler
        /// uses it to tell traffic routes from user-vehicle routes.
        /// </summary>
        int[] trafficVehicles;

        Route route;

        Root root;

        public Route Route => route;

        /// <summary>
        /// An exercise opened in the editor has its route drawn in place of the one open before.
        /// </summary>
        [Inject]
        private void Construct()
        {
            globalService.OnLoadExerciseTemplateSuccess += InitializeInScene;
        }

        public void Initialize(Route route, IRouteEditor routeEditor)
        {
            this.route = route;

            // The solver gets the editor and the route here, and the rebuild and create methods
            // then ask it for a Root.
            dependencySolver.Initialize(routeEditor);
            dependencySolver.SetRoute(route);
        }

        /// <summary>
        /// Edits the user vehicle's route of the exercise open in the editor that holds this manager,
        /// drawn when it has points.
        /// </summary>
        public void InitializeInScene()
        {
            Initialize(globalService.Exercise.TrainingManagerExercise.Routes.userVehicle, GetComponentInParent<IRouteEditor>());
            RebuildWithRouteVisor();
        }

        public void RebuildWithRouteVisor()
        {
            RemoveRoot();

            // An empty route leaves no root in the scene once the old one has been collapsed.
            if (route.HasPoints)
            {
                root = dependencySolver.Create<Root>();

                root.onRouteCompleted += RouteCompletedHandler;

                var rebuildStream = RebuildStream.CreateOriginStream();
                root.RebuildWithRouteVisor(rebuildStream);
            }
        }

        public void RebuildWithEditableLanes()
        {
            RemoveRoot();

            if (route.HasPoints)
            {
                root = dependencySolver.Create<Root>();

                root.onRouteCompleted += RouteCompletedHandler;

                var rebuildStream = RebuildStream.CreateOriginStream();
                root.RebuildWithEditableLanes(rebuildStream);
            }
        }

        public void CreateUserVehicleRoute()
        {
            RemoveRoot();

            // Unlike the rebuilds, this creates a root even when the route is empty, and expansion
            // starts with lane and point -1.
            root = dependencySolver.Create<Root>();

            root.onRouteCompleted += RouteCompletedHandler;

            root.Expand(new ExpandStream(-1, -1));
        }

        /// <summary>
        /// Builds a new route that the traffic vehicles of these types play.
        /// </summary>
        public void CreateTrafficRoute(IEnumerable<VehicleFactory.TrafficVehicleInfo.Id> vehicles)
        {
            trafficVehicles = vehicles.Select(v => (int)v).ToArray();
            // The solver works on this empty route until a completed route restores the user
            // route.
            dependencySolver.SetRoute(new Route());
            CreateUserVehicleRoute();
        }

        public void FinalizeInScene()
        {
            RemoveRoot();
        }

        public void RemoveRoot()
        {
            if (root != null)
            {
                // The handler is detached before collapsing, so the old tree no longer reports to
                // this manager. The root field still references the old node afterward.
                root.onRouteCompleted -= RouteCompletedHandler;
                
                root.Collapse();
            }
        }

        void RouteCompletedHandler(Route newRoute)
        {
            if (trafficVehicles != null)
            {
                // The new route is stamped with the stored vehicle types and filed under traffic.
                // The marker is then cleared and the solver goes back to the user route.
                newRoute.info.vehicleType = trafficVehicles;
                globalService.Exercise.TrainingManagerExercise.Routes.traffic.Add(newRoute);
                trafficVehicles = null;
                dependencySolver.SetRoute(route);
                return;
            }
            // With no subscriber, the completed route is dropped and the current user route stays.
            if (onUserVehicleRouteCompleted != null)
            {
                route = newRoute;
                dependencySolver.SetRoute(route);
                onUserVehicleRouteCompleted.Invoke(newRoute);
            }
        }
    }
}
