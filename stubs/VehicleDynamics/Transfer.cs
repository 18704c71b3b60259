// Stand-in for the vehicle physics: the transfer box, whose control goes from two-wheel drive to four-wheel drive high and low and back, and the differential lock the driver engages and releases.
using TellaDor.Services;
using UnityEngine;
using Zenject;

namespace VehicleDynamics
{
    public class Transfer : MonoBehaviour, ITransfer
    {
        [Inject]
        private IInputService _input;

        private int _transferAction, _lockAction;

        public TransferState State { get; private set; } = TransferState.TwoH;

        public bool DifferentialLock { get; private set; }

        private void Start()
        {
            _transferAction = _input.GetActionId("Transfer");
            _lockAction = _input.GetActionId("DifferentialLock");
            _input.SubscribeButtonPressed(OnTransfer, _transferAction);
            _input.SubscribeButtonPressed(OnDifferentialLock, _lockAction);
        }

        private void OnDestroy()
        {
            _input.UnsubscribeButtonPressed(OnTransfer, _transferAction);
            _input.UnsubscribeButtonPressed(OnDifferentialLock, _lockAction);
        }

        private void OnTransfer(InputEventData data) => State = (TransferState)(((int)State + 1) % 3);

        private void OnDifferentialLock(InputEventData data) => DifferentialLock = !DifferentialLock;
    }
}
