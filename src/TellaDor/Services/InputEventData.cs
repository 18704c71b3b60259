/*
 * Holds one action at the moment it fired: its id, axis value and button state. The defaults (-1,
 * 0, false) describe an event with no action.
 */
namespace TellaDor.Services
{
    public class InputEventData
    {
        private readonly int _actionId;
        private readonly float _axis;
        private readonly bool _button;

        public InputEventData(int actionId = -1, float axis = 0f, bool button = false)
        {
            _actionId = actionId;
            _axis = axis;
            _button = button;
        }

        public float GetAxis()
        {
            return _axis;
        }

        public bool GetButton()
        {
            return _button;
        }

        public int GetActionId()
        {
            return _actionId;
        }
    }
}
