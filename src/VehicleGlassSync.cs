using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// The passengers' state on the network: whether each passenger is on board.
/// </summary>
public class PassengersSync : NetworkBehaviour
{
    public struct PassengerStatus
    {
        public bool status;
    }
}

/// <summary>
/// A police vehicle's siren lights on the network.
/// </summary>
public class PoliceSirenSync : NetworkBehaviour
{
    public struct SyncSiren
    {
        public NetworkInstanceId instanceId;
        public bool lightOn;
        public bool side;
    }
}

/// <summary>
/// A traffic vehicle's light intensities on the network.
/// </summary>
public class TrafficVehicleLightSync : NetworkBehaviour
{
    public struct SyncTrafficVehicleLights
    {
        public float PositionLights;
        public float BrakeLights;
        public float LeftBlinkerLights;
        public float RightBlinkerLights;
        public float EmergencyLights;
        public bool spotLightStatus;
    }
}

/// <summary>
/// The windscreen's breakage, mud, rain and wiper effect values on the network.
/// </summary>
public class VehicleGlassSync : NetworkBehaviour
{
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

/// <summary>
/// The user vehicle's lights on the network.
/// </summary>
public class VehicleLightsSync : NetworkBehaviour
{
    public struct SyncLights
    {
        public NetworkInstanceId instanceId;
        public bool PositionLights;
        public bool BeamLights;
        public bool FullBeamLights;
        public bool RearFogLights;
        public bool FrontFogLights;
        public bool LeftBlinkerLights;
        public bool RightBlinkerLights;
        public bool RearGearLights;
        public bool BrakeLights;
        public bool RearEmergencyLights;
        public bool RotatingLights;
        public bool WarningLights;
        public bool FrontWorkLights;
        public bool BackWorkLights;
    }
}

/// <summary>
/// A vehicle wiper's animation state on the network.
/// </summary>
public class VehicleWiperSync : NetworkBehaviour
{
    public struct WiperStatus
    {
        public float speed;
        public float normalizedTime;
        public int stateNameHash;
    }
}

/// <summary>
/// A wiper set's animation state on the network.
/// </summary>
public class WipersSync : NetworkBehaviour
{
    public struct WiperStatus
    {
        public float speed;
        public float normalizedTime;
        public int stateNameHash;
    }
}
