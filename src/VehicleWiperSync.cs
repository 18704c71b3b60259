using UnityEngine.Networking;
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
