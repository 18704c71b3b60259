using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// Base of the machines' gauge panels: the gauges show while the engine runs, all lit during
    /// the lamp test at the key's first position, and dark with the key out.
    /// </summary>
    public class MSPIndicatorsHandler : MSPPanelHandler
    {
        protected override void DisplayIndicators(bool state)
        {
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
            if (IsLive && !_isInitialAnimation)
            {
                DrawBar(new DataBusObject(null, value), bar);
            }
        }
    }
}
