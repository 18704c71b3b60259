// Stand-in for the vehicle physics: a machine's levers as the driver's input moves them, each from -1 to 1: the dumper's box lever (`Dump`) and the arm and shovel controls (`Boom`, `Stick`, `Bucket`, `Swing`), and the side shift, -1 while its left button (`SideshiftLeft`) is held, 1 while its right one (`SideshiftRight`) is.
using TellaDor.Services;
using UnityEngine;
using VehiclePhysics.Specialized;
using Zenject;

namespace VehicleDynamics
{
    public class MachineLevers : MonoBehaviour
    {
        [Inject]
        private IInputService _input;

        private DumperControl _dumper;
        private ExcavatorControl _excavator;
        private int _dumpAction, _boomAction, _stickAction, _bucketAction, _swingAction, _sideshiftLeftAction, _sideshiftRightAction;

        private void Start()
        {
            _dumper = GetComponent<DumperControl>();
            _excavator = GetComponent<ExcavatorControl>();
            _dumpAction = _input.GetActionId("Dump");
            _boomAction = _input.GetActionId("Boom");
            _stickAction = _input.GetActionId("Stick");
            _bucketAction = _input.GetActionId("Bucket");
            _swingAction = _input.GetActionId("Swing");
            _sideshiftLeftAction = _input.GetActionId("SideshiftLeft");
            _sideshiftRightAction = _input.GetActionId("SideshiftRight");
        }

        private void Update()
        {
            if (_dumper != null)
            {
                _dumper.input = _input.GetAxis(_dumpAction);
            }
            if (_excavator != null)
            {
                _excavator.boomInput = _input.GetAxis(_boomAction);
                _excavator.stickInput = _input.GetAxis(_stickAction);
                _excavator.bucketInput = _input.GetAxis(_bucketAction);
                _excavator.swingInput = _input.GetAxis(_swingAction);
                _excavator.sideshiftInput = (_input.GetButton(_sideshiftRightAction) ? 1f : 0f) - (_input.GetButton(_sideshiftLeftAction) ? 1f : 0f);
            }
        }
    }
}
