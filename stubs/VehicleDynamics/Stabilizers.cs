// Stand-in for the vehicle physics: a backhoe loader's stabilizers, lowered and raised by the driver's lever (`Stabilizers`, -1 to 1) between their two ends.
using TellaDor.Services;
using UnityEngine;
using Zenject;

namespace VehicleDynamics
{
    public class Stabilizers : MonoBehaviour, IStabilizers
    {
        /// <summary>
        /// Share of their travel the stabilizers run in a second at full lever.
        /// </summary>
        public float speed = 0.5f;

        [Inject]
        private IInputService _input;

        private int _action;
        private float _lowered;
        private bool _moving;

        public bool IsMoving() => _moving;

        private void Start()
        {
            _action = _input.GetActionId("Stabilizers");
        }

        private void Update()
        {
            float lowered = Mathf.Clamp01(_lowered + _input.GetAxis(_action) * speed * Time.deltaTime);
            _moving = lowered != _lowered;
            _lowered = lowered;
        }
    }
}
