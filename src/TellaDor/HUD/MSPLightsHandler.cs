using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// Base of the machines' light panels: a lamp follows its bus value while the engine runs or
    /// the key is at its first position, and is dark otherwise; the blinkers blink while their
    /// light or the hazard lights are on.
    /// </summary>
    public class MSPLightsHandler : GenericPanelHandler
    {
        private const float BlinkRate = 0.3f;
        private const float LampTestSeconds = 2f;

        private float _lampTestEnd = float.MinValue;

        protected bool IsLive
        {
            get { return icb || icc == 0; }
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

        protected override void ApplyOnPanel(DataBusObject dataBusObject)
        {
            if (IsLive)
            {
                base.ApplyOnPanel(dataBusObject);
                return;
            }
            foreach (Image sprite in sprites[dataBusObject.Id])
            {
                SetActive(sprite, false);
            }
        }

        /// <summary>
        /// Called every frame: outside the lamp test each blinker lamp shows its side's (or the
        /// hazard's) light in the blink's on phase.
        /// </summary>
        protected void CheckBlinkers(Image leftBlinker, Image rightBlinker)
        {
            if (Time.time < _lampTestEnd)
            {
                return;
            }
            bool warning = TryRead(DataBusKey.WarningLights);
            bool on = IsLive && Mathf.Repeat(Time.time, 2f * BlinkRate) < BlinkRate;
            SetActive(leftBlinker, on && (warning || TryRead(DataBusKey.LeftBlinkerLights)));
            SetActive(rightBlinker, on && (warning || TryRead(DataBusKey.RightBlinkerLights)));
        }

        private void OnKeyPosition(DataBusObject dataBusObject)
        {
            if ((int)dataBusObject.Value == 0 && !icb)
            {
                _lampTestEnd = Time.time + LampTestSeconds;
            }
        }
    }
}
