// Stand-in for the vehicle physics: the retarder, whose step the driver's retarder control raises (back to off after the last) or the cockpit's lever sets (positions 0 to 3), and which holds the vehicle moving forward back in proportion to its step, down to a stop.
using TellaDor.Services;
using UnityEngine;
using Zenject;

namespace VehicleDynamics
{
    public class SpeedControlDevice : MonoBehaviour, ISpeedControlDevice
    {
        public int steps = 5;
        /// <summary>
        /// Force of each step against the motion, in newtons.
        /// </summary>
        public float forcePerStep = 3000f;

        [Inject]
        private IInputService _input;

        private int _action;
        private readonly int[] _positions = new int[4];
        private IVehicleRigidbody _body;
        private IGearbox _gearbox;

        public int Retarder { get; private set; }

        private void Start()
        {
            _body = GetComponent<IVehicleRigidbody>();
            _gearbox = GetComponent<IGearbox>();
            _action = _input.GetActionId("Retarder");
            _input.SubscribeButtonPressed(OnRetarder, _action);
            for (int i = 0; i < _positions.Length; i++)
            {
                _positions[i] = _input.GetActionId("Retarder" + i);
                _input.SubscribeButtonPressed(OnPosition, _positions[i]);
            }
        }

        private void OnDestroy()
        {
            _input.UnsubscribeButtonPressed(OnRetarder, _action);
            foreach (int position in _positions)
            {
                _input.UnsubscribeButtonPressed(OnPosition, position);
            }
        }

        private void OnRetarder(InputEventData data) => Retarder = (Retarder + 1) % (steps + 1);

        private void OnPosition(InputEventData data) => Retarder = System.Array.IndexOf(_positions, data.GetActionId());

        private void Update()
        {
            float speed = _body.SpeedInMeterPerSecond();
            if (Retarder > 0 && speed > 0f && Time.deltaTime > 0f && _gearbox.Gear() >= 0)
            {
                _body.AddRelativeForce(new Vector3(0f, 0f, -Mathf.Min(Retarder * forcePerStep, _body.Mass * speed / Time.deltaTime)));
            }
        }
    }
}
