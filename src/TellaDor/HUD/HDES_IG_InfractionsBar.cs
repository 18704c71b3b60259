/*
 * Two arrays of bar images, each paired with a counter text: one for infractions and one for
 * errors.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_IG_InfractionsBar : AbstractHComponentDescriptor
    {
        public Image[] infractionBars;
        public Text counterInfraction;
        public Image[] errorBars;
        public Text counterError;
    }
}
