/*
 * Three charge viscosity selectables, for the low, mid and high settings.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_PI_ChargeViscosity : AbstractHComponentDescriptor
    {
        public Selectable LowViscositySelectable;
        public Selectable MidViscositySelectable;
        public Selectable HighViscositySelectable;
    }
}
