/*
 * Holds the two inclinometer images, one for pitch and one for roll.
 */
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_IG_InclinometerPanel : AbstractHComponentDescriptor
    {
        public Image Pitching;
        public Image Rolling;
    }
}
