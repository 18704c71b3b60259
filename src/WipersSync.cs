using UnityEngine.Networking;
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
