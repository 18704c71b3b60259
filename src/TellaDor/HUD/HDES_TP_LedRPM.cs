using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// The truck's digital rpm readout.
    /// </summary>
    public class HDES_TP_LedRPM : AbstractHComponentDescriptor
    {
        /// <summary>
        /// One lamp per figure 0 to 9 for each digit, the decimal point and the rpm label.
        /// </summary>
        [System.Serializable]
        public class LedTachometer
        {
            public Image[] NumbersUnit;
            public Image[] NumbersTen;
            public Image[] NumbersHundred;
            public Image[] NumbersUnitThousand;
            public Image Point;
            public Image RPMIndicator;
        }

        public LedTachometer Tachometer;
    }
}
