using System;
using UnityEngine;
using VehicleDynamics;

namespace Perception
{
    /// <summary>
    /// The vehicle's sensors. The parking sensor works while the running engine is in reverse and
    /// measures, up to its range, the distance from the vehicle to the nearest collider behind it.
    /// </summary>
    public class VehiclePerceptionController : MonoBehaviour, IVehiclePerceptionController
    {
        public float parkingSensorRange = 5f;

        private IEngine _engine;
        private IGearbox _gearbox;

        public event Action OnConeCollision;
        public event Action<bool> OnParkingSensorActivated;
        public event Action<bool> OnExpansionJointSensorActivated;

        public float DistanceDetectedInParkingSensor { get; private set; }

        public bool IsParkingSensorActivated { get; private set; }

        private void Start()
        {
            _engine = GetComponent<IEngine>();
            _gearbox = GetComponent<IGearbox>();
            DistanceDetectedInParkingSensor = parkingSensorRange;
        }

        private void Update()
        {
            bool active = _engine != null && _engine.IsWorking() && _gearbox.Gear() < 0;
            DistanceDetectedInParkingSensor = active ? DistanceBehind() : parkingSensorRange;
            if (active != IsParkingSensorActivated)
            {
                IsParkingSensorActivated = active;
                OnParkingSensorActivated?.Invoke(active);
            }
        }

        private float DistanceBehind()
        {
            float nearest = parkingSensorRange;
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
                    nearest = Mathf.Min(nearest, Vector3.Distance(closest, position));
                }
            }
            return nearest;
        }
    }
}
