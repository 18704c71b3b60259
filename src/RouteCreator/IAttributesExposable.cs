using UnityEngine;

namespace RouteCreator
{
    /// <summary>
    /// A free route character whose state is exposed to the route's scripts.
    /// </summary>
    public interface IAttributesExposable
    {
        Vector3 speed { get; set; }
        bool lights { get; set; }
    }
}
