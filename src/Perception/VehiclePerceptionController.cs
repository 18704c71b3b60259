using System;
using System.Collections.Generic;
using System.Linq;
using Perception.Sensor;
using UnityEngine;
using VehicleDynamics;

namespace Perception
{
    /// <summary>
    /// The vehicle's sensors. The parking sensor works while the running engine is in reverse and
    /// measures, up to its range, the distance from the vehicle to the nearest collider behind it;
    /// the ceiling sensor tells whether the vehicle is under a roof; the cones ("Cone" tag) its body
    /// touches are told once as each one is touched; the blind-spot sensor finds the colliders
    /// beside the vehicle, one to four metres to a side and up to eight metres behind the driver.
    /// </summary>
    public class VehiclePerceptionController : MonoBehaviour, IVehiclePerceptionController
    {
        public const string ConeTag = "Cone";

        public bool parkingSensorEnabled = true;

        public float parkingSensorRange = 5f;

        public bool blindSpotSensorEnabled = true;

        private readonly CeilingSensor _ceilingSensor = new CeilingSensor();
        private IEngine _engine;
        private IGearbox _gearbox;
        private readonly HashSet<Collider> _touchedCones = new HashSet<Collider>();

        public event Action OnConeCollision;
        public event Action<bool> OnEmergencyArea;
        public event Action<bool> OnParkingSensorActivated;
        public event Action<bool> OnExpansionJointSensorActivated;

        public float DistanceDetectedInParkingSensor { get; private set; }

        public bool IsParkingSensorActivated { get; private set; }

        public bool IsParkingSensorEnabled => parkingSensorEnabled;

        public bool IsEntityInParkingSensor => IsParkingSensorActivated && DistanceDetectedInParkingSensor < parkingSensorRange;

        public int ParkingSensorDistanceComparer { get; private set; }

        public bool IsRoofed => _ceilingSensor.IsIn;

        public bool IsBlindSpotSensorEnabled => blindSpotSensorEnabled;

        public bool IsEntityInBlindSpot => IsEntityInBlindSpotOnTheLeft || IsEntityInBlindSpotOnTheRight;

        public bool IsEntityInBlindSpotOnTheLeft { get; private set; }

        public bool IsEntityInBlindSpotOnTheRight { get; private set; }

        public event Action<bool> OnCeilingChanged
        {
            add { _ceilingSensor.onCeilingChanged += value; }
            remove { _ceilingSensor.onCeilingChanged -= value; }
        }

        private void Start()
        {
            _engine = GetComponent<IEngine>();
            _gearbox = GetComponent<IGearbox>();
            DistanceDetectedInParkingSensor = parkingSensorRange;
            _ceilingSensor.Init(gameObject, Vector3.zero);
        }

        private void Update()
        {
            _ceilingSensor.Update();
            DetectCones();
            DetectBlindSpots();
            bool active = _engine != null && _engine.IsWorking() && _gearbox.Gear() < 0;
            DistanceDetectedInParkingSensor = active ? DistanceBehind() : parkingSensorRange;
            if (active != IsParkingSensorActivated)
            {
                IsParkingSensorActivated = active;
                OnParkingSensorActivated?.Invoke(active);
            }
        }

        private void DetectCones()
        {
            var body = transform.GetSolidColliders();
            var touched = FindObjectsOfType<Collider>().Where(c => c.enabled && c.CompareTag(ConeTag) && body.Any(b => b.bounds.Intersects(c.bounds))).ToList();
            if (touched.Any(c => !_touchedCones.Contains(c)))
            {
                OnConeCollision?.Invoke();
            }
            _touchedCones.Clear();
            _touchedCones.UnionWith(touched);
        }

        private void DetectBlindSpots()
        {
            var beside = FindObjectsOfType<Collider>().Where(c => c.enabled && !c.transform.IsChildOf(transform))
                .Select(c => transform.InverseTransformPoint(c.bounds.center))
                .Where(p => p.z <= 0f && p.z >= -8f && Mathf.Abs(p.x) >= 1f && Mathf.Abs(p.x) <= 4f).ToList();
            IsEntityInBlindSpotOnTheLeft = beside.Any(p => p.x < 0f);
            IsEntityInBlindSpotOnTheRight = beside.Any(p => p.x > 0f);
        }

        private float DistanceBehind()
        {
            float left = parkingSensorRange;
            float right = parkingSensorRange;
            Vector3 position = transform.position;
            foreach (var collider in FindObjectsOfType<Collider>())
            {
                if (!collider.enabled || collider.transform.IsChildOf(transform))
                {
                    continue;
                }
                var bounds = collider.bounds;
                Vector3 closest = Vector3.Max(bounds.min, Vector3.Min(bounds.max, position));
                if (Vector3.Dot(closest - position, transform.forward) < 0f)
                {
                    float distance = Vector3.Distance(closest, position);
                    float side = Vector3.Dot(closest - position, transform.right);
                    left = side <= 0f ? Mathf.Min(left, distance) : left;
                    right = side >= 0f ? Mathf.Min(right, distance) : right;
                }
            }
            ParkingSensorDistanceComparer = left < right ? -1 : right < left ? 1 : 0;
            return Mathf.Min(left, right);
        }
    }
}
