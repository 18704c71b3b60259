/*
 * Defines the CAMERA_BEHAVIOUR values and a set of classes derived from
 * AbstractCameraBehaviourData. Each class's constructor presets Behaviour, and most also preset
 * pivotType. Creating one of these classes gives a data object already tagged for one behaviour.
 * The orbit and smooth-follow classes also carry their own tuning fields.
 */
using UnityEngine.XR;
using UnityEngine;
using TellaDor.SimulatorModes;
using Zenject;
using VehicleDynamics;

namespace TellaDor.Services.AWSCamera
{
    /// <summary>
    /// Unity serializes enums as integers, so inserting or reordering values changes what existing
    /// serialized override entries refer to.
    /// </summary>
    public enum CAMERA_BEHAVIOUR
    {
        CAMERA,

        CLONE_TRANSFORM,

        FORK_FOLLOW,

        BUCKET_FOLLOW,

        PROXY,

        ORBITAL,

        PARENT,

        SIM_DRIVER,

        SIM_DRIVER_DETACHED,

        SMOOTH_FOLLOW,

        VR,

        VR_TRACKER
    }

    public class ParentTransformBehaviourData: AbstractCameraBehaviourData
    {
        /// <summary>
        /// The base constructor runs first, so the Behaviour assigned here replaces any value set
        /// there. pivotType keeps whatever the base constructor set.
        /// </summary>
        public ParentTransformBehaviourData():base()
        {
            Behaviour = CAMERA_BEHAVIOUR.PARENT;
        }
    }
    public class SimDriverParentTransformBehaviourData : AbstractCameraBehaviourData
    {
        public SimDriverParentTransformBehaviourData() : base()
        {
            Behaviour = CAMERA_BEHAVIOUR.SIM_DRIVER;
            pivotType = PIVOT_TYPE.DRIVING;
        }
    }
    /// <summary>
    /// The motorbike driver uses the detached variant of the sim driver behaviour. Like the other
    /// driver classes, it targets the DRIVING pivot.
    /// </summary>
    public class MotorBikeDriverBehaviourData : AbstractCameraBehaviourData
    {
        public MotorBikeDriverBehaviourData() : base()
        {
            Behaviour = CAMERA_BEHAVIOUR.SIM_DRIVER_DETACHED;
            pivotType = PIVOT_TYPE.DRIVING;
        }
    }
    /// <summary>
    /// FORK_FOLLOW for lift drivers here, and BUCKET_FOLLOW for machinery below; both use the
    /// DRIVING pivot.
    /// </summary>
    public class LiftDriverBehaviourData : AbstractCameraBehaviourData
    {
        public LiftDriverBehaviourData() : base()
        {
            Behaviour = CAMERA_BEHAVIOUR.FORK_FOLLOW;
            pivotType = PIVOT_TYPE.DRIVING;
        }
    }

    public class MachineryDriverBehaviourData : AbstractCameraBehaviourData
    {
        public MachineryDriverBehaviourData() : base()
        {
            Behaviour = CAMERA_BEHAVIOUR.BUCKET_FOLLOW;
            pivotType = PIVOT_TYPE.DRIVING;
        }
    }

    public class VRBehaviourData: AbstractCameraBehaviourData
    {
        public VRBehaviourData() : base()
        {
            Behaviour = CAMERA_BEHAVIOUR.VR;
            pivotType = PIVOT_TYPE.DRIVING;
        }
    }

    public class OrbitBehaviourData: AbstractCameraBehaviourData
    {
        /// <summary>
        /// Default orbit tuning values. The default Distance of 10 lies inside the distance limits
        /// of 5 to 50.
        /// </summary>
        public float Distance = 10.0f;
        public float xSpeed = 5.0f;
        public float ySpeed = 2.5f;
        public float distSpeed = 10.0f;
        public float yMinLimit = -20.0f;
        public float yMaxLimit = 80.0f;
        public float distMinLimit = 5.0f;
        public float distMaxLimit = 50.0f;
        public float orbitDamping = 4.0f;
        public float distDamping = 4.0f;

        public OrbitBehaviourData() : base()
        {
            Behaviour = CAMERA_BEHAVIOUR.ORBITAL;
        }

    }
    public class SmoothFollowCameraBehaviourData : AbstractCameraBehaviourData
    {
        /// <summary>
        /// These fields have no initializer, so they start at 0 unless a caller sets them.
        /// </summary>
        public float Distance;
        public float Height;
        public float HeightDamping;
        public float RotationDamping;

        public SmoothFollowCameraBehaviourData() : base()
        {
            Behaviour = CAMERA_BEHAVIOUR.SMOOTH_FOLLOW;
            // EXTERNAL, unlike the driver classes in this file, which use DRIVING.
            pivotType = PIVOT_TYPE.EXTERNAL;
        }
    }

    public class SimpleCameraBehaviourData: AbstractCameraBehaviourData
    {
        /// <summary>
        /// The base constructor is still called implicitly, and pivotType keeps the value the base
        /// sets.
        /// </summary>
        public SimpleCameraBehaviourData()
        {
            Behaviour = CAMERA_BEHAVIOUR.CLONE_TRANSFORM;
        }
    }
}
