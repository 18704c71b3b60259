using System;
using TellaDor.SimulatorModes;
using UnityEngine;
using UnityEngine.Networking;
using Zenject;

namespace TellaDor.Services
{
    /// <summary>
    /// Single-seat session: in Simulation mode this simulator hosts the network session and the
    /// instructor side connects to it in the same run; in the other modes it runs alone and is not
    /// connected, so network objects are spawned locally. No prefab is registered for network
    /// spawning, so a spawn request loads its asset. The instructor side knows this simulator as the
    /// remote one (its address and serial number).
    /// </summary>
    public class LoopbackNetworkService : INetworkService, IInitializable, IDisposable
    {
        [Inject] private ISimulatorModes _simulatorModes;
        [Inject] private IContextService _contextService;
        [Inject] private TellaDor.Configuration.IConfiguration _configuration;
        private bool _connected;

        public event Action<NetworkConnection> OnClientConnected;

        public event Action OnHostStarted;

        public event Action OnHostStopped;

        public void Initialize()
        {
            bool hosting = _simulatorModes.Mode == Mode.Simulation;
            NetworkServer.active = NetworkServer.localClientActive = NetworkClient.active = hosting;
            if (!hosting)
            {
                return;
            }
            _connected = true;
            _contextService.SetVariableValue("Remote_IP", _configuration.GetStrValue("Network_Address"));
            _contextService.SetVariableValue("Remote_Serial_Number", _configuration.GetStrValue("Simulator_Serial_Number"));
            OnHostStarted?.Invoke();
            OnClientConnected?.Invoke(NetworkServer.connections[0]);
        }

        public void Dispose()
        {
            NetworkServer.active = NetworkServer.localClientActive = NetworkClient.active = false;
            if (_connected)
            {
                _connected = false;
                OnHostStopped?.Invoke();
            }
        }

        public bool IsConnected() => _connected;

        public bool IsHost() => true;

        public GameObject GetRegisteredGameObject(NetworkHash128 assetId) => null;

        /// <summary>
        /// Each network object of the loaded scenes gets the authority behaviours that fit it and
        /// is spawned.
        /// </summary>
        public void SpawnSceneObjects()
        {
            foreach (NetworkIdentity identity in UnityEngine.Object.FindObjectsOfType<NetworkIdentity>())
            {
                if (identity.sceneObject && identity.netId.Value == 0)
                {
                    NetAuthorityBehaviour.AddBehaviours(identity.gameObject);
                    NetworkServer.Spawn(identity.gameObject);
                }
            }
        }

        public void SetClientReady()
        {
            ClientScene.Ready(NetworkServer.connections[0]);
        }
    }
}
