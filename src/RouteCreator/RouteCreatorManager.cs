using System;
using UnityEngine;

namespace RouteCreator
{
    public class RouteCreatorManager : MonoBehaviour
    {

        [SerializeField] DependencySolver dependencySolver;

        public event Action<Route> onRouteCompleted;

        Route route;

        Root root;

        public Route Route => route;

        /// <summary>
        /// The route is given to the dependency solver so that nodes it creates can reach it.
        /// </summary>
        public void Initialize(Route route, IRouteEditor routeEditor)
        {
            this.route = route;

            dependencySolver.Initialize(routeEditor);
            dependencySolver.SetRoute(route);
        }

        /// <summary>
        /// Empty routes leave no tree after the old one is removed.
        /// </summary>
        public void RebuildWithRouteVisor()
        {
            RemoveRoot();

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

        public void CreateRoute()
        {
            RemoveRoot();

            root = dependencySolver.Create<Root>();

            root.onRouteCompleted += RouteCompletedHandler;

            // Starts a new route from an empty stream, lane and point -1, whatever route is held.
            root.Expand(new ExpandStream(-1, -1));
        }

        public void Dispose()
        {
            RemoveRoot();
        }

        /// <summary>
        /// Detaches before collapsing so a completion raised during teardown is not handled; root
        /// keeps its old reference afterwards.
        /// </summary>
        public void RemoveRoot()
        {
            if (root != null)
            {
                root.onRouteCompleted -= RouteCompletedHandler;
                
                root.Collapse();
            }
        }

        void RouteCompletedHandler(Route newRoute)
        {
            // With no subscriber the completed route is dropped and the held route stays
            // unchanged.
            if (onRouteCompleted != null)
            {
                route = newRoute;
                dependencySolver.SetRoute(route);
                onRouteCompleted.Invoke(newRoute);
            }
        }
    }
}
