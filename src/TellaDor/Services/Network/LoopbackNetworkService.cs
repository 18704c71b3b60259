using UnityEngine;
using UnityEngine.Networking;

namespace TellaDor.Services
{
    /// <summary>
    /// Single-seat session: this simulator hosts itself and no remote peer is connected, so
    /// network objects are spawned locally; no prefab is registered for network spawning, so a
    /// spawn request loads its asset.
    /// </summary>
    public class LoopbackNetworkService : INetworkService
    {
        public bool IsConnected() => false;

        public bool IsHost() => true;

        public GameObject GetRegisteredGameObject(NetworkHash128 assetId) => null;
    }
}
