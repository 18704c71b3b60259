/*
 * Charge position buttons in three groups of three: longitudinal (frontal, center, back), vertical
 * (top, bottom, uniform) and lateral (right, left, center), nine selectables in all.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_PI_ChargePosition : AbstractHComponentDescriptor
    {
        public Selectable LongitudinalChargeFrontalButton;
        public Selectable LongitudinalChargeCenterButton;
        public Selectable LongitudinalChargeBackButton;
        public Selectable VerticalChargeTopButton;
        public Selectable VerticalChargeBottomButton;
        public Selectable VerticalChargeUniformButton;
        public Selectable LateralChargeRightButton;
        public Selectable LateralChargeLeftButton;
        public Selectable LateralChargeCenterButton;
    }
}
