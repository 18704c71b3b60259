// Stand-in for the vehicle physics: a bus's doors, the front one and the back ones, each opened and closed in turn by the driver's door button (`FrontDoor`, `BackDoors`).
using System;
using TellaDor.Services;
using UnityEngine;
using Zenject;

namespace VehicleDynamics
{
    public class BusDoors : MonoBehaviour, IDoorCollection
    {
        [Inject]
        private IInputService _input;

        private readonly bool[] _open = new bool[2];
        private int _frontAction, _backAction;

        public event Action<int, Door> OnCloseFailed;

        public bool[] DoorsOpen => _open;

        private void Start()
        {
            _frontAction = _input.GetActionId("FrontDoor");
            _backAction = _input.GetActionId("BackDoors");
            _input.SubscribeButtonPressed(OnDoorButton, _frontAction);
            _input.SubscribeButtonPressed(OnDoorButton, _backAction);
        }

        private void OnDestroy()
        {
            _input.UnsubscribeButtonPressed(OnDoorButton, _frontAction);
            _input.UnsubscribeButtonPressed(OnDoorButton, _backAction);
        }

        private void OnDoorButton(InputEventData data)
        {
            int door = data.GetActionId() == _frontAction ? 0 : 1;
            _open[door] = !_open[door];
        }
    }
}
