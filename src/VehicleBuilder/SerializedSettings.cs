using UnityEngine;

namespace VehicleBuilder
{
    /// <summary>
    /// A motor vehicle's settings.
    /// </summary>
    public class SerializedSettings : ScriptableObject
    {
        public Types.SpeedSerializedSettings.Settings SpeedSettings;
        public Types.RPMSerializedSettings.Settings RPMSettings;
    }
}
