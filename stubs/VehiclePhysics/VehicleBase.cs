// Stand-in for Vehicle Physics Pro: the vehicle base (its data channels, wheel count, wheel states and ground material manager) and the ground effects a ground material names.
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

        /// <summary>
        /// Each wheel's state, as the vehicle fills it every frame.
        /// </summary>
        public WheelState[] wheelState = new WheelState[0];

        /// <summary>
        /// Where the wheels look up the material of the ground they touch.
        /// </summary>
        public GroundMaterialManagerBase groundMaterialManager;
    }

    public class WheelState
    {
        /// <summary>
        /// The brake's torque on the wheel, in Nm.
        /// </summary>
        public float brakeTorque;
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
