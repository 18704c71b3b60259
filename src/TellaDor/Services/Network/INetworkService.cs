using UnityEngine;
using UnityEngine.Networking;

namespace TellaDor.Services
{
    /// <summary>
    /// The simulator's network session: whether it is connected and hosting, and the prefabs registered for network spawning.
    /// </summary>
    public interface INetworkService
    {
        bool IsConnected();

        bool IsHost();

        GameObject GetRegisteredGameObject(NetworkHash128 assetId);
    }
}
