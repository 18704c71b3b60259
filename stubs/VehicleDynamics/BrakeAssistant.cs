// Stand-in for the vehicle physics: the brake assistant device, which watches the way ahead while the engine runs and warns by the time left to reach the nearest obstacle at the present speed.
using System;
using UnityEngine;
using VehicleDynamics.BrakeAssistantDevice;

namespace VehicleDynamics
{
    public class BrakeAssistant : MonoBehaviour, IBrakeAssistantDevice
    {
        public bool deviceEnabled = true;
        /// <summary>
        /// Where the way ahead is measured from, in front of the vehicle's body, and how far.
        /// </summary>
        public float frontOffset = 2.5f;
        public float range = 100f;
        /// <summary>
        /// Seconds to the obstacle below which the warning turns yellow, orange and red.
        /// </summary>
        public float yellowSeconds = 4f;
        public float orangeSeconds = 2.5f;
        public float redSeconds = 1.5f;

        private IEngine _engine;
        private IVehicleRigidbody _body;

        public bool IsBrakeAssistantDeviceEnabled => deviceEnabled;

        public Status CurrentState { get; private set; } = Status.DISABLED;

        public Mode CurrentMode { get; private set; } = Mode.DEFAULT;

        public event Action<Status> OnBrakeAssitantStatus;

        public event Action<Mode> OnBrakeAssitantMode;

        private void Awake()
        {
            _engine = GetComponent<IEngine>();
            _body = GetComponent<IVehicleRigidbody>();
        }

        private void Update()
        {
            var status = _engine != null && _engine.IsWorking() ? Status.ENABLED : Status.DISABLED;
            if (status != CurrentState)
            {
                CurrentState = status;
                OnBrakeAssitantStatus?.Invoke(status);
            }
            var mode = status == Status.ENABLED ? Warning() : Mode.DEFAULT;
            if (mode != CurrentMode)
            {
                CurrentMode = mode;
                OnBrakeAssitantMode?.Invoke(mode);
            }
        }

        private Mode Warning()
        {
            float speed = _body.SpeedInMeterPerSecond();
            RaycastHit hit;
            if (speed <= 0f || !Physics.Raycast(new Ray(transform.position + transform.forward * frontOffset, transform.forward), out hit, range, ~0, QueryTriggerInteraction.Ignore))
            {
                return Mode.GREEN;
            }
            float seconds = hit.distance / speed;
            return seconds < redSeconds ? Mode.RED : seconds < orangeSeconds ? Mode.ORANGE : seconds < yellowSeconds ? Mode.YELLOW : Mode.GREEN;
        }
    }
}
