// Stand-in for Dynamic Water System: the water surface component a scenery's lake carries.
using UnityEngine;

namespace LostPolygon.DynamicWaterSystem
{
    public class DynamicWater : MonoBehaviour
    {
    }
}
