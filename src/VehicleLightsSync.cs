/*
 * Holds only the SyncLights struct: fourteen light flags plus a NetworkInstanceId.
 */
using UnityEngine.Networking;
/// <summary>
/// The user vehicle's lights on the network.
/// </summary>
public class VehicleLightsSync : NetworkBehaviour
{
    /// <summary>
    /// Being a struct, each assignment copies all the flags together.
    /// </summary>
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
