/*
 * Base for input-service decorators. Every call goes to the injected inner IInputService, and the
 * readiness events are passed through by adding and removing handlers on it. The query methods are
 * virtual, so a subclass can change button or axis values, while subscriptions always go straight
 * to the inner service.
 */
using System;
using Zenject;

namespace TellaDor.Services
{
    /// <summary>
    /// An input service that passes every call to the input service it wraps; subclasses change
    /// the values they override.
    /// </summary>
    public abstract class InputServiceDecorator : IInputService, IInitializable, IDisposable
    {
        /// <summary>
        /// The binding must supply a different IInputService than the decorator itself; otherwise
        /// every call would call back into this object.
        /// </summary>
        [Inject]
        private IInputService _inputService;

        /// <summary>
        /// Empty hooks for Zenject's initialize and dispose passes, which subclasses can override.
        /// </summary>
        public virtual void Initialize()
        {
        }

        public virtual void Dispose()
        {
        }

        public string ServiceName => _inputService.ServiceName;

        public bool IsServiceReady => _inputService.IsServiceReady;

        public event ServiceReady OnServiceReady
        {
            add { _inputService.OnServiceReady += value; }
            remove { _inputService.OnServiceReady -= value; }
        }

        public event ServiceInitializationFailed OnServiceFailed
        {
            add { _inputService.OnServiceFailed += value; }
            remove { _inputService.OnServiceFailed -= value; }
        }

        public virtual int GetActionId(string action) => _inputService.GetActionId(action);

        public virtual bool GetButton(int actionId) => _inputService.GetButton(actionId);

        public virtual bool GetButtonDown(ButtonKey key) => _inputService.GetButtonDown(key);

        public virtual bool GetButtonDown(int actionId) => _inputService.GetButtonDown(actionId);

        public virtual float GetAxis(int actionId) => _inputService.GetAxis(actionId);

        /// <summary>
        /// Subscriptions are not virtual, so callbacks raised by the inner service get its raw
        /// values and not a subclass's overridden ones.
        /// </summary>
        public void SubscribeButtonPressed(Action<InputEventData> callback, int actionId) => _inputService.SubscribeButtonPressed(callback, actionId);

        public void UnsubscribeButtonPressed(Action<InputEventData> callback, int actionId) => _inputService.UnsubscribeButtonPressed(callback, actionId);

        public void SubscribeButtonReleased(Action<InputEventData> callback, int actionId) => _inputService.SubscribeButtonReleased(callback, actionId);

        public void UnsubscribeButtonReleased(Action<InputEventData> callback, int actionId) => _inputService.UnsubscribeButtonReleased(callback, actionId);
    }
}
