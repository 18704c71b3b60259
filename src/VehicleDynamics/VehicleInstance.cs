/*
 * Root component of a vehicle prefab that answers both IVehicleInstance and IStaticInfo from its
 * own GameObject. Dynamics, perception and breakdown are looked up with GetComponent on every
 * access and never cached. IsReady therefore turns true as soon as an IVehicle component sits on
 * the same object. Model3D, GraphicVehicle and Transform all return the root itself, and the
 * component searches reach into children, inactive ones included.
 */
using Perception;
using UnityEngine;
using VehicleDynamics.Breakdown;

namespace VehicleDynamics
{
    /// <summary>
    /// The root of a vehicle prefab: its dynamics and its model.
    /// </summary>
    public partial class VehicleInstance : MonoBehaviour, IVehicleInstance, IStaticInfo
    {
        public int motorVehicleId;

        public int Id => motorVehicleId;

        public IVehicle Dynamics => GetComponent<IVehicle>();

        public GameObject Model3D => gameObject;

        public Transform GraphicVehicle => transform;

        public Transform Transform => transform;

        public bool IsReady => ObjectUtil.IsNotNull(Dynamics);

        public IVehiclePerceptionController PerceptionController => GetComponent<IVehiclePerceptionController>();

        public IBreakdownController BreakdownController => GetComponent<IBreakdownController>();

        public void AddChild(Transform child)
        {
            child.SetParent(transform, false);
        }

        public T GetComponentInVehicle<T>()
        {
            return GetComponentInChildren<T>(true);
        }

        /// <summary>
        /// Default top speed of 120 km/h, meant to be overridden per prefab.
        /// </summary>
        public float maxSpeed = 120f;
        /// <summary>
        /// Defaults to 3 m/s² on both horizontal axes and 0 on y.
        /// </summary>
        public UnityEngine.Vector3 maxAccelerationInfractionThreshold = new UnityEngine.Vector3(3f, 0f, 3f);

        public float MaxSpeed => maxSpeed;

        public UnityEngine.Vector3 MaxAccelerationInfractionThreshold => maxAccelerationInfractionThreshold;

        public T[] GetComponentsInVehicle<T>()
        {
            return GetComponentsInChildren<T>(true);
        }
    }
}
