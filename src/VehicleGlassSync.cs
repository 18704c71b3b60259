/*
 * Holds only the SyncGlass struct, a plain value type gathering the windscreen's effect values:
 * nineteen floats and one Color.
 */
using UnityEngine;
using UnityEngine.Networking;
/// <summary>
/// The windscreen's breakage, mud, rain and wiper effect values on the network.
/// </summary>
public class VehicleGlassSync : NetworkBehaviour
{
    /// <summary>
    /// As a struct it is copied on assignment, so changing a copy leaves the original's values as
    /// they were.
    /// </summary>
    public struct SyncGlass
    {
        public float brokenValue;
        public float mudValue;
        public float rainRefractionIntensity;
        public float staticRainIntensity;
        public float rainDropIntensity;
        public float customBrokenValue;
        public float timeSpeed;
        public float distortion;
        public float dynamicDropsGrid;
        public float dynamicDropSize;
        public float vaho;
        public float staticDropsGrid;
        public float staticDropsSize;
        public float blur;
        public float speedBlur;
        public float wiperRange;
        public Color mudColor;
        public float wiperPosition;
        public float wiperIntensityForward;
        public float wiperIntensityReverse;
    }
}
