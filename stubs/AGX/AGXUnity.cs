// Stand-in for AGXUnity: script components initialized once, the unique simulation with its contact listeners and its licence manager (which always refuses, checked wherever a simulation is created), rigid bodies and the wind and water pieces.
using System.Collections.Generic;
using UnityEngine;

namespace AGXUnity
{
    public class ScriptComponent : MonoBehaviour
    {
        private bool? _initialized;

        /// <summary>
        /// Initializes the component the first time it is asked; null when that failed.
        /// </summary>
        public T GetInitialized<T>() where T : ScriptComponent
        {
            if (_initialized == null)
            {
                _initialized = false;
                _initialized = Initialize();
            }
            return _initialized.Value ? this as T : null;
        }

        protected virtual bool Initialize()
        {
            return true;
        }

        protected virtual void Start()
        {
            GetInitialized<ScriptComponent>();
        }
    }

    /// <summary>
    /// A component of which the scene holds one, on a GameObject named after its type.
    /// </summary>
    public class UniqueGameObject<T> : ScriptComponent where T : ScriptComponent
    {
        public static bool HasInstance => FindObjectOfType<T>() != null;

        public static T Instance => FindObjectOfType<T>() ?? new GameObject(typeof(T).FullName).AddComponent<T>();
    }

    public class Simulation : UniqueGameObject<Simulation>
    {
        public enum AutoSteppingModes
        {
            FixedUpdate,
            Disabled
        }

        public AutoSteppingModes AutoSteppingMode { get; set; } = AutoSteppingModes.FixedUpdate;

        public bool ShowGuiOnError { get; set; } = true;

        public ContactEventHandler ContactCallbacks { get; } = new ContactEventHandler();

        /// <summary>
        /// Runs the licence check of the simulation's licence manager (added when it has none),
        /// unless it has run already; the refused simulation never steps.
        /// </summary>
        protected override bool Initialize()
        {
            var licenseManager = GetComponent<AGXLicenseManager>() ?? gameObject.AddComponent<AGXLicenseManager>();
            if (!licenseManager.Checked)
            {
                licenseManager.CheckLicense();
            }
            return true;
        }
    }

    /// <summary>
    /// The listeners a step of the simulation reports its contacts to; the simulation steps only
    /// with a licence, so without one they hear nothing.
    /// </summary>
    public class ContactEventHandler
    {
        public void OnContact(System.Action<agxCollide.GeometryContact> listener)
        {
        }

        public void Remove(System.Action<agxCollide.GeometryContact> listener)
        {
        }
    }

    /// <summary>
    /// Checks the licence it is given; every licence is refused, and the refusal is logged as an
    /// error.
    /// </summary>
    public class AGXLicenseManager : MonoBehaviour
    {
        private string _license;

        /// <summary>
        /// Whether the licence has been checked.
        /// </summary>
        public bool Checked { get; private set; }

        public void Initialize(string license)
        {
            _license = license;
        }

        public bool CheckLicense()
        {
            Checked = true;
            Debug.LogError(string.IsNullOrEmpty(_license) ? "AGX Dynamics: no licence, the licence check refused" : "AGX Dynamics: the licence check refused the licence");
            return false;
        }
    }

    public class ScriptAssetManager : MonoBehaviour
    {
    }

    public class CollisionGroupsManager : MonoBehaviour
    {
    }

    /// <summary>
    /// A rigid body whose native body starts at the GameObject's pose; the GameObject follows the
    /// native body's pose.
    /// </summary>
    public class RigidBody : ScriptComponent
    {
        private agx.RigidBody.MotionControl _motionControl = agx.RigidBody.MotionControl.DYNAMICS;

        public agx.RigidBody Native { get; private set; }

        public agx.RigidBody.MotionControl MotionControl
        {
            get { return _motionControl; }
            set
            {
                _motionControl = value;
                Native?.setMotionControl(value);
            }
        }

        protected override bool Initialize()
        {
            Native = new agx.RigidBody();
            Native.setMotionControl(_motionControl);
            Native.moveTo(Utils.AGXUnityExtensions.ToHandedVec3(transform.position), Utils.AGXUnityExtensions.ToHandedQuat(transform.rotation), 1);
            return true;
        }

        private void LateUpdate()
        {
            if (Native != null)
            {
                var frame = Native.getFrame();
                transform.position = new Vector3(-(float)frame.Translate.x, (float)frame.Translate.y, (float)frame.Translate.z);
                transform.rotation = new Quaternion(-(float)frame.Rotate.x, (float)frame.Rotate.y, (float)frame.Rotate.z, -(float)frame.Rotate.w);
            }
        }
    }

    public class Wire : ScriptComponent
    {
        public object Native { get; protected set; }
    }

    public class Cable : ScriptComponent
    {
        public object Native { get; protected set; }
    }

    /// <summary>
    /// The shapes, wires and cables a wind and water parameter set applies to.
    /// </summary>
    public class WindAndWaterObjects
    {
        public List<Collide.Shape> Shapes = new List<Collide.Shape>();
        public List<Wire> Wires = new List<Wire>();
        public List<Cable> Cables = new List<Cable>();
    }

    public class WindAndWaterParameters<T> : ScriptComponent
    {
        protected WindAndWaterObjects m_objects;
    }

    public class WindAndWaterManager : UniqueGameObject<WindAndWaterManager>
    {
        public agxModel.WindAndWaterController Native { get; } = new agxModel.WindAndWaterController();
    }

    public class DefaultAndUserValueFloat
    {
        public float Value;
    }

    public class DefaultAndUserValueVector3
    {
        public Vector3 Value;
    }
}

namespace AGXUnity.Collide
{
    /// <summary>
    /// A shape: its native shape and geometry are created when it initializes.
    /// </summary>
    public abstract class Shape : ScriptComponent
    {
        public const float MinimumLength = 1.0E-5f;

        protected agxCollide.Shape m_shape;

        public agxCollide.Geometry NativeGeometry { get; private set; }

        public abstract Vector3 GetScale();

        protected abstract agxCollide.Shape CreateNative();

        protected void SizeUpdated()
        {
        }

        protected override bool Initialize()
        {
            m_shape = CreateNative();
            NativeGeometry = new agxCollide.Geometry(m_shape);
            return true;
        }
    }
}

namespace AGXUnity.Edit
{
}

namespace AGXUnity.Utils
{
    public static class Math
    {
        public static float ClampAbove(float value, float minimum) => value < minimum ? minimum : value;
    }

    /// <summary>
    /// Conversions between the engine's left-handed frame and AGX's right-handed one (x mirrored).
    /// </summary>
    public static class AGXUnityExtensions
    {
        public static agx.Vec3 ToHandedVec3(this Vector3 v) => new agx.Vec3(-v.x, v.y, v.z);

        public static agx.Quat ToHandedQuat(this Quaternion q) => new agx.Quat(-q.x, q.y, q.z, -q.w);
    }
}
