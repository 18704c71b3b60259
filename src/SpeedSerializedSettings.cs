/*
 * Nests a serializable Settings type that adds nothing to VehicleSerializedSettings.Settings.
 */
using System;

namespace Types
{
    public class SpeedSerializedSettings
    {
        [Serializable]
        public class Settings : VehicleSerializedSettings.Settings
        {
        }
    }
}
