using UnityEngine;

namespace TellaDor.Services.VR
{
    /// <summary>
    /// The cockpit pieces whose place in the headset's space a calibration file sets, by number.
    /// </summary>
    public class CalibrableObject
    {
        public enum CalibrablePiece
        {
        }

        /// <summary>
        /// What a piece with no calibration gets.
        /// </summary>
        public static readonly Vector3 INVALID_POSITION = new Vector3(float.MinValue, float.MinValue, float.MinValue);
    }
}
