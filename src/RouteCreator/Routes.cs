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
}
