using System;

namespace TellaDor.Services
{
    public interface IInputService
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

        public InputEventData(int actionId = -1)
        {
            _actionId = actionId;
        }

        public int GetActionId()
        {
            return _actionId;
        }
    }
}
