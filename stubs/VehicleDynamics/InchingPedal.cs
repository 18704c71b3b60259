// Stand-in for the vehicle physics: the forklift's inching pedal, as far down (0 to 1) as the driver's pedal (`InchingPedal`).
using TellaDor.Services;
using UnityEngine;
using Zenject;

namespace VehicleDynamics
{
    public class InchingPedal : MonoBehaviour, IInchingPedal
    {
        [Inject]
        private IInputService _input;

        private int _action;

        public float Pedal { get; private set; }

        private void Start()
        {
            _action = _input.GetActionId("InchingPedal");
        }

        private void Update()
        {
            Pedal = _input.GetAxis(_action);
        }
    }
}
