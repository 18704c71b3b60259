using UnityEngine;

namespace RouteCreator
{
    /// <summary>
    /// A node list that hands out the transforms of its control path and line renderer path.
    /// </summary>
    public interface ICustomArrayProvidable
    {
        Transform[] controlPath { get; }
        Transform[] lineRendererPath { get; }
    }
}
