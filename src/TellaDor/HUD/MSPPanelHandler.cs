using UnityEngine;

namespace TellaDor.HUD
{
    /// <summary>
    /// Base of the machines' panels: the key's position, and the two-second lamp test the base
    /// panel plays when the key turns to its first position with the engine off.
    /// </summary>
    public class MSPPanelHandler : GenericPanelHandler
    {
        private const float LampTestSeconds = 2f;

        private float _lampTestEnd = float.MinValue;

        protected int _keyState = -1;

        protected bool _isInitialAnimation
        {
            get { return Time.time < _lampTestEnd; }
        }

        /// <summary>
        /// The lamps show the vehicle's state while the engine runs or the key is at its first
        /// position.
        /// </summary>
        protected bool IsLive
        {
            get { return engineRunning || ignitionKey == 0; }
        }

        protected override void SubscribeToBus()
        {
            base.SubscribeToBus();
            databus.SubscribeOnChangeValue(DataBusKey.IgnitionKey, OnKeyPosition);
        }

        protected override void UnsubscribeToBus()
        {
            base.UnsubscribeToBus();
            databus.UnsubscribeOnChangeValue(DataBusKey.IgnitionKey, OnKeyPosition);
        }

        private void OnKeyPosition(DataBusObject dataBusObject)
        {
            _keyState = (int)dataBusObject.Value;
            _lampTestEnd = _keyState == 0 && !engineRunning ? Time.time + LampTestSeconds : float.MinValue;
        }
    }
}
