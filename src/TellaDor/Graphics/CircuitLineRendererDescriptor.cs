using UnityEngine;

namespace TellaDor.Graphics
{
    /// <summary>
    /// Marks a circuit line drawn by its line renderer.
    /// </summary>
    public class CircuitLineRendererDescriptor : MonoBehaviour
    {
        public LineRenderer circuitLineRenderer;
    }
}
