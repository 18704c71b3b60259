using System;

namespace RouteCreator
{
    /// <summary>
    /// The settings a new free route node starts with in the editor.
    /// </summary>
    [Serializable]
    public class NodeDefaultSettings
    {
        public bool lights;
        public bool backwards;
        public bool forceVehicleSpeed;
        public float forcedSpeedinKmh;
        public float maxSpeedInKmh = 20f;
        public float accelerationInms2 = 1f;
        public float brakeIntensity = 1f;
        public bool isPasiveNode = true;
    }
}
