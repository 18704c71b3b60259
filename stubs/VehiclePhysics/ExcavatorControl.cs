// Stand-in for Vehicle Physics Pro: the excavator control's input values, from -1 to 1.
using UnityEngine;

namespace VehiclePhysics.Specialized
{
    public class ExcavatorControl : MonoBehaviour
    {
        public float boomInput;
        public float stickInput;
        public float bucketInput;
        public float swingInput;
        public float sideshiftInput;
    }
}
