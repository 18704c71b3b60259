using UnityEngine;
using VehicleDynamics.Components;

namespace VehicleDynamics.AGX
{
    /// <summary>
    /// The acceleration of the machine's AGX body in its own frame (x lateral, z longitudinal), in
    /// m/s², from the change of its velocity each physics step.
    /// </summary>
    public class AccelerometerAGX : MonoBehaviour
    {
        private AlgoryxVehicleRigidbody _body;
        private Vector3 _lastVelocity;

        public Vector3 Acceleration { get; private set; }

        private void Start()
        {
            _body = GetComponent<AlgoryxVehicleRigidbody>();
            _lastVelocity = _body.LocalVelocity;
        }

        private void FixedUpdate()
        {
            var velocity = _body.LocalVelocity;
            Acceleration = (velocity - _lastVelocity) / Time.fixedDeltaTime;
            _lastVelocity = velocity;
        }
    }
}
