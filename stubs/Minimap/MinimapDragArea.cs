// Stand-in for the minimap asset: the area of the map panel that is dragged to pan the map.
using UnityEngine;

namespace minimap
{
    public class MinimapDragArea : MonoBehaviour
    {
    }
}
