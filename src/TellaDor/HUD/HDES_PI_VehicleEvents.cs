/*
 * Two fork separation buttons, one for far and one for close.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_PI_VehicleEvents : AbstractHComponentDescriptor
    {
        public Selectable ForkSeparationFarButton;
        public Selectable ForkSeparationCloseButton;
    }
}
