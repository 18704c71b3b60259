// Stand-in for the vehicle physics: a bulldozer's blade, raised and lowered by the driver's lift lever (`BladeLift`, -1 to 1) between its lowest and highest place, and its tilt lever (`BladeTilt`).
using TellaDor.Services;
using UnityEngine;
using Zenject;

namespace VehicleDynamics
{
    public class MachineryBlade : MonoBehaviour, IMachineryBlade
    {
        public Transform blade;
        /// <summary>
        /// The blade's lowest and highest height over the vehicle, and how fast it rises at full
        /// lever, in metres and metres a second.
        /// </summary>
        public float lowest;
        public float highest = 1f;
        public float liftSpeed = 0.5f;

        [Inject]
        private IInputService _input;

        private int _liftAction, _tiltAction;

        public float LiftInput { get; private set; }

        public float TiltInput { get; private set; }

        private void Start()
        {
            _liftAction = _input.GetActionId("BladeLift");
            _tiltAction = _input.GetActionId("BladeTilt");
        }

        private void Update()
        {
            LiftInput = _input.GetAxis(_liftAction);
            TiltInput = _input.GetAxis(_tiltAction);
            var position = blade.localPosition;
            position.y = Mathf.Clamp(position.y + LiftInput * liftSpeed * Time.deltaTime, lowest, highest);
            blade.localPosition = position;
        }
    }
}
