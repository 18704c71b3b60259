/*
 * Public Image fields for the lift's warning lamps, set in the inspector; ProjectInstaller pairs
 * this descriptor with HCOM_LSP_LightIndicators.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// The lift's warning lamps.
    /// </summary>
    public class HDES_LSP_LightIndicators : AbstractHComponentDescriptor
    {
        public Image ParkingBreak;
        public Image Warning;
        public Image OilPressure;
        public Image Battery;
        public Image HighTemperature;
        public Image MotorFailure;
        public Image SeatBelt;
        public Image SlowSpeedMode;
    }
}
