// Stand-in for the vehicle physics: the forklift's dead-man pedal, down (1) unless the driver's dead man (`DeadMan`, on while the pedal is up) is on, then up (0).
using TellaDor.Services;
using UnityEngine;
using Zenject;

namespace VehicleDynamics
{
    public class DeadManPedal : MonoBehaviour, IDeadMan
    {
        [Inject]
        private IInputService _input;

        private int _action;

        public float Pedal { get; private set; }

        private void Start()
        {
            _action = _input.GetActionId("DeadMan");
        }

        private void Update()
        {
            Pedal = _input.GetButton(_action) ? 0f : 1f;
        }
    }
}
