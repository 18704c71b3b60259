/*
 * Holds the canvas group for the telemetry display.
 */
using UnityEngine;
using UnityEngine.UI;


namespace TellaDor.HUD
{
    public class HDES_PI_Telemetry : AbstractHComponentDescriptor
    {
        public CanvasGroup TelemetryCanvasGroup;
    }
}
