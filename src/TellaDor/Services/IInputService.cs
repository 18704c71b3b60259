/*
 * Input service that works by integer action ids. Look up an id from an action name once, then
 * poll buttons and axes or subscribe to press and release events for that id. One GetButtonDown
 * overload takes a ButtonKey instead of an id.
 */
using System;

namespace TellaDor.Services
{
    public interface IInputService : IService
    {
        int GetActionId(string action);

        bool GetButton(int actionId);

        bool GetButtonDown(ButtonKey key);

        bool GetButtonDown(int actionId);

        float GetAxis(int actionId);

        void SubscribeButtonPressed(Action<InputEventData> callback, int actionId);

        void UnsubscribeButtonPressed(Action<InputEventData> callback, int actionId);

        void SubscribeButtonReleased(Action<InputEventData> callback, int actionId);

        void UnsubscribeButtonReleased(Action<InputEventData> callback, int actionId);
    }
}
