using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// Base of the machines' light panels: a lamp follows its bus value while the engine runs or
    /// the key is at its first position, and is dark otherwise; the blinkers blink while their
    /// light or the hazard lights are on.
    /// </summary>
    public class MSPLightsHandler : MSPPanelHandler
    {
        private const float BlinkRate = 0.3f;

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
            if (_isInitialAnimation)
            {
                return;
            }
            bool warning = TryRead(DataBusKey.WarningLights);
            bool on = IsLive && Mathf.Repeat(Time.time, 2f * BlinkRate) < BlinkRate;
            SetActive(leftBlinker, on && (warning || TryRead(DataBusKey.LeftBlinkerLights)));
            SetActive(rightBlinker, on && (warning || TryRead(DataBusKey.RightBlinkerLights)));
        }
    }
}
