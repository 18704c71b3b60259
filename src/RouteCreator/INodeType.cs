using UnityEngine;

namespace RouteCreator
{
    /// <summary>
    /// A node of a circuit line as its node list sees it.
    /// </summary>
    public interface INodeType
    {
        bool isPartOfLineRenderPath { get; }
        Transform transform { get; }
        Settings settings { get; }
        event OnNodeToRenderPathEvent onNodeToRendererPathEvent;
    }
}
