using UnityEngine.Networking;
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
