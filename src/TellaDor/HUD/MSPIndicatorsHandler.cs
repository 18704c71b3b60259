using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// Base of the machines' gauge panels: the gauges show while the engine runs, all lit during
    /// the lamp test at the key's first position, and dark with the key out.
    /// </summary>
    public class MSPIndicatorsHandler : GenericPanelHandler
    {
        protected int _keyState = -1;
        protected bool _isInitialAnimation;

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

        protected override void DisplayIndicators(bool state)
        {
            _isInitialAnimation = false;
            DisplayIndications(state);
        }

        /// <summary>
        /// Draws the gauges from the vehicle's state.
        /// </summary>
        protected virtual void DisplayIndications(bool state)
        {
        }

        protected void EnableBar(Image[] barComponents, bool state)
        {
            SetImagesActive(barComponents, state);
        }

        /// <summary>
        /// Draws a gauge the vehicle does not measure at a set value, while the gauges show.
        /// </summary>
        protected void DrawBarFakeValues(float value, AbstractHComponentDescriptor.Bar bar)
        {
            if (icb && !_isInitialAnimation)
            {
                DrawBar(new DataBusObject(null, value), bar);
            }
        }

        private void OnKeyPosition(DataBusObject dataBusObject)
        {
            _keyState = (int)dataBusObject.Value;
            _isInitialAnimation = _keyState == 0 && !icb;
        }
    }
}
