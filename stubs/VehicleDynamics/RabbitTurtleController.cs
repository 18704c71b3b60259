// Stand-in for the vehicle physics: a machine's rabbit and turtle modes, rabbit (fast) while the driver's switch (`RabbitTurtleMode`) is on, turtle (slow) while it is off.
using TellaDor.Services;
using UnityEngine;
using Zenject;

namespace VehicleDynamics
{
    public class RabbitTurtleController : MonoBehaviour, IRabbitTurtleController
    {
        [Inject]
        private IInputService _input;

        private int _action;

        public bool IsTurtle { get; private set; }

        private void Start()
        {
            _action = _input.GetActionId("RabbitTurtleMode");
        }

        private void Update()
        {
            IsTurtle = !_input.GetButton(_action);
        }
    }
}
