// Stand-in for Vehicle Physics Pro: the vehicle base (its data channels and wheel count) and the ground effects a ground material names.
using UnityEngine;

namespace VehiclePhysics
{
    public class VehicleBase : MonoBehaviour
    {
        public enum ComponentType
        {
            Chassis,
            Engine,
            Transmission
        }

        public int wheelCount = 4;

        public Transform cachedTransform => transform;
    }

    public class VPGroundMarksRenderer : MonoBehaviour
    {
    }

    public class VPGroundParticleEmitter : MonoBehaviour
    {
    }

    public class VPGroundRumbleEffect : MonoBehaviour
    {
    }
}
