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
        [Inject] private LoopbackNetworkMessageService _messageService;
        private bool _connected;
        private bool _hosting;
        private SimulatorNetSession _session;
        private TellaDor.Services.HttpServices.SimulatorFileServer _fileServer;

        /// <summary>
        /// A station on the network keeps to the clock.
        /// </summary>
        private const int NetworkFrameRate = 50;

        public event Action<NetworkConnection> OnClientConnected;

        public event Action OnHostStarted;

        public event Action OnHostStopped;

        public void Initialize()
        {
            _hosting = _simulatorModes.Mode == Mode.Simulation;
            NetworkServer.active = NetworkServer.localClientActive = NetworkClient.active = _hosting;
            if (!_hosting)
            {
                return;
            }
            _connected = true;
            _contextService.SetVariableValue("Remote_IP", _configuration.GetStrValue("Network_Address"));
            _contextService.SetVariableValue("Remote_Serial_Number", _configuration.GetStrValue("Simulator_Serial_Number"));
            OnHostStarted?.Invoke();
            OnClientConnected?.Invoke(NetworkServer.connections[0]);
            OpenToOtherStations();
        }

        /// <summary>
        /// With a network port ("Network_Port") the session takes the stations of other processes;
        /// with a file server port ("FileServer_Port") the file server tells the session and serves
        /// the replays. The session is in Simulation from the exercise's network objects being
        /// spawned until another scene replaces the exercise's, on its menu otherwise.
        /// </summary>
        private void OpenToOtherStations()
        {
            string address = _configuration.GetStrValue("Network_Address");
            int port = _configuration.GetIntValue("Network_Port");
            if (port > 0 && _messageService.Listen(address, port))
            {
                Application.targetFrameRate = NetworkFrameRate;
                Debug.Log(string.Format("Network: session of {0} open on {1}:{2}", _configuration.GetStrValue("Simulator_Serial_Number"), address, port));
            }
            int fileServerPort = _configuration.GetIntValue("FileServer_Port");
            if (fileServerPort > 0)
            {
                _session = new SimulatorNetSession
                {
                    SerialNumber = _configuration.GetStrValue("Simulator_Serial_Number"),
                    Address = address,
                    Port = port,
                    Status = SimulatorStatus.Menu.ToString()
                };
                _session.Student.Name = _contextService.GetVariableValue<string>("STUDENT_NAME") ?? "-";
                UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) =>
                {
                    if (mode == UnityEngine.SceneManagement.LoadSceneMode.Single)
                    {
                        _session.Status = SimulatorStatus.Menu.ToString();
                    }
                };
                _fileServer = new TellaDor.Services.HttpServices.SimulatorFileServer(System.IO.Path.Combine(Application.streamingAssetsPath, "Replays"), _session);
                _fileServer.Start(address, fileServerPort);
                Application.targetFrameRate = NetworkFrameRate;
            }
        }

        public void SetSimulationAddress(string address, int port)
        {
            if (!_messageService.Join(address, port))
            {
                return;
            }
            _connected = true;
            NetworkClient.active = true;
            Application.targetFrameRate = NetworkFrameRate;
            Debug.Log(string.Format("Network: joined the session at {0}:{1}", address, port));
        }

        public void Dispose()
        {
            _fileServer?.Dispose();
            NetworkServer.Shutdown();
            NetworkClient.ShutdownAll();
            NetworkServer.active = NetworkServer.localClientActive = NetworkClient.active = false;
            if (_connected)
            {
                _connected = false;
                OnHostStopped?.Invoke();
            }
        }

        public bool IsConnected() => _connected;

        public bool IsHost() => _hosting;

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
            if (_session != null)
            {
                _session.Status = SimulatorStatus.Simulation.ToString();
            }
        }

        /// <summary>
        /// The host's own client is ready on its local connection, a joined station on its
        /// connection to the simulator, which then sends it the session's objects and their state.
        /// </summary>
        public void SetClientReady()
        {
            ClientScene.Ready(_hosting ? NetworkServer.connections[0] : NetworkClient.allClients[0].connection);
        }
    }
}
