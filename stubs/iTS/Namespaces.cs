// Stand-in for iTS: the namespaces of its traffic system core, drawer and road data types that the route creator imports.
namespace ControlCenter.TrafficSystem.Core.Drawer
{
}

namespace RoadTrafficDataTypes
{
}
