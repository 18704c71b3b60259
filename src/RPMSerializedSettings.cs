using System;

namespace Types
{
    /// <summary>
    /// The tachometer's scale, with the rpm where its green, orange and red bands begin.
    /// </summary>
    public class RPMSerializedSettings
    {
        [Serializable]
        public class Settings : VehicleSerializedSettings.Settings
        {
            public float OriginGreenRange;
            public float OriginOrangeRange;
            public float OriginRedRange;
        }
    }
}
