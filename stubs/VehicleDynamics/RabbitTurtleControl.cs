// Stand-in for the vehicle physics: the lift's and forklift's slow (turtle) mode, on while the driver's switch (`TurtleMode`) is on.
using TellaDor.Services;
using UnityEngine;
using Zenject;

namespace VehicleDynamics
{
    public class RabbitTurtleControl : MonoBehaviour, IRabbitTurtleControl
    {
        [Inject]
        private IInputService _input;

        private int _action;

        public bool IsTurtle { get; private set; }

        private void Start()
        {
            _action = _input.GetActionId("TurtleMode");
        }

        private void Update()
        {
            IsTurtle = _input.GetButton(_action);
        }
    }
}
