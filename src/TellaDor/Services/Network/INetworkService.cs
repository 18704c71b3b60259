using System;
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

        event Action<NetworkConnection> OnClientConnected;

        event Action OnHostStarted;

        event Action OnHostStopped;

        /// <summary>
        /// Spawns the network objects placed in the loaded scenes.
        /// </summary>
        void SpawnSceneObjects();

        /// <summary>
        /// Tells the server that this client has loaded its scenes and takes state updates.
        /// </summary>
        void SetClientReady();

        /// <summary>
        /// Joins the session of the simulator at that address and network port.
        /// </summary>
        void SetSimulationAddress(string address, int port);
    }
}
