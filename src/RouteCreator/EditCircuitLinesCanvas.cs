/*
 * Empty marker component for the circuit-line edit canvas, with a Zenject factory.
 */
using UnityEngine;
using Zenject;

namespace RouteCreator
{
    public class EditCircuitLinesCanvas : MonoBehaviour
    {
        public class EditCircuitLinesCanvasFactory : Factory<EditCircuitLinesCanvas>
        {
        }
    }
}
