using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace RouteCreator
{
    /// <summary>
    /// The routes of an exercise: the one the user vehicle must follow and those traffic plays.
    /// </summary>
    public class Routes
    {
        public Route userVehicle = new Route();

        [XmlArrayItem("route")]
        public List<Route> traffic = new List<Route>();

        public bool HasTrafficRoutes
        {
            get { return traffic.Any(); }
        }

        public IList<Route> GetTrafficRoutes()
        {
            return traffic;
        }
    }

    /// <summary>
    /// How a traffic route ends for each of its vehicles (RouteInfo.loopType): removed, left
    /// stopped, or removed and followed by a new one from the start.
    /// </summary>
    public static class TrafficRouteInfo
    {
        public static class LoopType
        {
            public const int Recircula = 0;
            public const int Alternativo = 1;
            public const int Ida_Vuelta = 2;
        }
    }

    /// <summary>
    /// The nearest point of a route's polyline to a position, and its distance.
    /// </summary>
    public class NNRoute
    {
        private readonly Route route;

        public float Distance { get; private set; }

        public NNRoute(Route route)
        {
            this.route = route;
        }

        public void FindNearest(UnityEngine.Vector3 position)
        {
            Distance = float.MaxValue;
            for (int i = 0; i < route.Count; i++)
            {
                var from = route[i].position;
                var segment = (i + 1 < route.Count ? route[i + 1].position : from) - from;
                float t = segment.sqrMagnitude > 0 ? UnityEngine.Mathf.Clamp01(UnityEngine.Vector3.Dot(position - from, segment) / segment.sqrMagnitude) : 0;
                Distance = UnityEngine.Mathf.Min(Distance, UnityEngine.Vector3.Distance(position, from + segment * t));
            }
        }
    }
}
