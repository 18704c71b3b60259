using UnityEngine.Networking;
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
