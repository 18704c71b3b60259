using UnityEngine;

namespace RouteCreator
{
    /// <summary>
    /// Creates the nodes of a route's editing tree, each with the route, its editor and the lanes.
    /// </summary>
    public interface IDependencySolver
    {
        T Create<T>(Node parent = null) where T : Node;

        Canvas GetCanvas();
    }
}
