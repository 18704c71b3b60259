/*
 * MonoBehaviour that exposes the text field showing the distance to the next node, together with a
 * Zenject factory that spawns it.
 */
using RouteCreator;
using TMPro;
using UnityEngine;
using Zenject;

namespace RouteCreator
{
    public class DistanceToNextNodeCanvas : MonoBehaviour
    {
        public TextMeshProUGUI _distanceTextField;

        public class DistanceToNextNodeCanvasFactory : Factory<DistanceToNextNodeCanvas>
        {
        }
    }
}
