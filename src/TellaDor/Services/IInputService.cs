using System;

namespace TellaDor.Services
{
    public interface IInputService : IService
    {
        int GetActionId(string action);

        bool GetButton(int actionId);

        bool GetButtonDown(ButtonKey key);

        float GetAxis(int actionId);

        void SubscribeButtonPressed(Action<InputEventData> callback, int actionId);

        void UnsubscribeButtonPressed(Action<InputEventData> callback, int actionId);

        void SubscribeButtonReleased(Action<InputEventData> callback, int actionId);

        void UnsubscribeButtonReleased(Action<InputEventData> callback, int actionId);
    }

    /// <summary>
    /// Buttons read by the name of their input action.
    /// </summary>
    public enum ButtonKey
    {
        RightMouseButton
    }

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
