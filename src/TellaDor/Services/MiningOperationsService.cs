/*
 * Runs mining-scene operations around a DeformableMeshController, with behaviour chosen by
 * simulator mode. In simulation mode it sets up server meshes, the cargo manager and the remote
 * unload zone. If the scene has a dumper call zone, it also sets up the dumper pool and spawner.
 * It answers client requests by streaming every tile's heights. In instructor mode it requests
 * that snapshot, applies incoming tile updates and initializes the vehicle's sand container;
 * replay mode only sets up client meshes. InitializeInScene must run first, and FinalizeInScene
 * releases what it built.
 */
using Assets.tellador.platform.DeformableMeshes;
using AwesomeTechnologies.VegetationSystem;
using System;
using System.Collections;
using System.Collections.Generic;
using TellaDor.Services.Network.Messages;
using VehicleDynamics;
using UnityEngine;
using UnityEngine.Networking;
using Zenject;

namespace TellaDor.Services
{
    /// <summary>
    /// Mining Operations service (includes Deformation Meshes, Cargo Responding...)
    /// </summary>
    public class MiningOperationsService : MonoService, IMiningOperationsService
    {
        /// <summary>
        /// Prefab that MiningCargoVehiclesManager instantiates onto every dumper it creates.
        /// </summary>
        public GameObject AdditionalNPCPiece;
        #region Attrributes

        private DeformableMeshController _deformableMeshController;
        private SceneryCargoManager _cargoManager;
        private MiningCargoVehiclesManager _cargoVehiclesManager;
        private CargoDumperSpawnerManager _cargoDumperSpawner;
        private RemoteUnloadZone _remoteUnloadZone;

        private DeformableMeshLODFactory _lodFactory;

        private Dictionary<int, float[,]> _deformableMeshesStatus;
        private DeformableMeshStatusData _deformableMeshStatusData;
        
        [Inject]
        private DiContainer _container;

        [Inject]
        private ITrafficService _trafficService;

        [Inject]
        private IVehicleService _vehicleService;
        
        /// <summary>
        /// Set when SendMeshesStatus finishes; until then, NetNotifyMeshTileModified broadcasts
        /// nothing.
        /// </summary>
        private bool _initialStatusSent;
        #endregion
        
        #region NETMESSAGES
        [Inject]
        private INetworkMessageService netService;

        [Inject]
        private TellaDor.SimulatorModes.ISimulatorModes simMode;

        private NetworkMessageID initialStatusHandlerId;
        private NetworkMessageID tileModifiedHandlerId;

        private bool _initialrequest;
        #endregion NETMESSAGES

        public DeformableMeshController DeformableMeshController
        {
            get { return _deformableMeshController; }
        }

        public DeformableMeshController GetDeformableMeshController()
        {
            return this.DeformableMeshController;
        }

        public ISceneryCargoManager GetCargoManager()
        {
            return _cargoManager;
        }

        public CargoDumperSpawnerManager GetCargoDumperSpawnerManager()
        {
            return _cargoDumperSpawner;
        }

        public RemoteUnloadZone GetRemoteUnloadZone()
        {
            return _remoteUnloadZone;
        }

        #region IMiningOperationsService implementation

        public event Action IsVehiclePoolReady;

        public override event ServiceReady OnServiceReady;

        public override event ServiceInitializationFailed OnServiceFailed;

        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            _deformableMeshController = gameObject.AddComponent<DeformableMeshController>();
            // The local menu key is read in every mode, so StaticInfo must exist even when only
            // the client branch uses the remote key.
            string menuKey = _vehicleService.StaticInfo.MenuKey;
            if (simMode.IsSimulationMode())
            {
                _deformableMeshesStatus = new Dictionary<int, float[,]>();
                _deformableMeshStatusData = new DeformableMeshStatusData();

                // _lodFactory comes from the injected Inject method, so injection must complete
                // before this call.
                _deformableMeshController.InitializeInServerMode(_container, _lodFactory, menuKey);

                _cargoManager = gameObject.AddComponent<SceneryCargoManager>();
                _container.Inject(_cargoManager);

                // The dumper pool and spawner exist only when the scene contains a
                // DumperCallZoneDescriptor, so SpawnCargoDumper and DisableDumper may only be
                // called in such scenes.
                if (FindObjectOfType<DumperCallZoneDescriptor>() != null)
                {
                    // Created after _cargoManager because its constructor reads GetCargoManager.
                    _cargoVehiclesManager = new MiningCargoVehiclesManager(_trafficService, this);                

                    _cargoDumperSpawner = gameObject.AddComponent<CargoDumperSpawnerManager>();

                    _container.Inject(_cargoDumperSpawner);
                    _cargoDumperSpawner.Initialize(this, _vehicleService);
                }
                _remoteUnloadZone = gameObject.AddComponent<RemoteUnloadZone>();


                InitializeDynamicSceneItems();
            }
            if (simMode.IsInstructorMode() || simMode.IsReplayMode())
            { 
               
                string remoteMenuKey = _vehicleService.RemoteStaticInfo.MenuKey;       
                _deformableMeshController.InitializeInClientMode(_container, _lodFactory, remoteMenuKey);    

            }
            

            //We need to initialize net at the end because, some operations require services ready, and it depends on the MODE
            InitNet();
            


            // Readiness is set and announced only after InitNet, so listeners find the network
            // handlers already registered.
            IsServiceReady = true;

            if (OnServiceReady != null)
            {
                OnServiceReady(this);
            }
        }

        public void AllDumpersReady()
        {
            // Called by MiningCargoVehiclesManager once its three dumpers are pooled; it raises
            // IsVehiclePoolReady only if there are subscribers.
            if (ObjectUtil.IsNotNull(IsVehiclePoolReady))
            {
                IsVehiclePoolReady();
            }
        }

        public void FinalizeInScene()
        {
            if (simMode.IsSimulationMode())
            {
                if (_cargoDumperSpawner != null)
                {
                    _cargoDumperSpawner.Dispose();
                }
                _cargoManager.Dispose();
            }

            // Disposed in every mode because InitializeInScene adds the controller
            // unconditionally.
            _deformableMeshController.Dispose();

            //Clean matrix data
            if (ObjectUtil.IsNotNull(_deformableMeshesStatus))
            {
                foreach (var id in _deformableMeshesStatus.Keys)
                {
                    _deformableMeshesStatus[id] = null;
                }

                _deformableMeshesStatus.Clear();
                _deformableMeshesStatus = null;
            }
            NetDispose();

        }

        public void OnExerciseEndInScene()
        {
        }

        /// <summary>
        /// Hands off to the dumper pool, which returns null when no dumper is free.
        /// </summary>
        public TSTrafficAI SpawnCargoDumper(int laneindex)
        {
            return _cargoVehiclesManager.SpawnCargoDumper(laneindex);
        }

        public void DisableDumper(object sender)
        {
            _cargoVehiclesManager.DisableDumper(sender);
        }

        #endregion

        #region DI

        [Inject]
        private void Inject(DeformableMeshLODFactory lodFactory)
        {
            _lodFactory = lodFactory;
        }

        #endregion

        void SetDeformableMeshesStatus(DeformableMeshesStatusNetMessage deformableMeshesStatus)
        {
            // The update is ignored when no zone has the message's id, and the tile index must be
            // valid for that zone's mesh array.
            var zone = _deformableMeshController.DeformableMeshZones.Find(item => item.Id == deformableMeshesStatus.Data.ZoneId);

            if(ObjectUtil.IsNotNull(zone))
            {
                zone.ArrayMesh[deformableMeshesStatus.Data.TileIndex].UpdateMeshByVertexArray(deformableMeshesStatus.Data.HeightsArray);
            }
        }



        /// <summary>
        /// This method is called either from CLIENT/CLIENTSIM/SERVER/DRIVER, when requested, based on current ID/TileIndex
        /// </summary>
        public DeformableMeshStatusData GetDeformableMeshesStatus(int id, int tileindex)
        {
            // Always returns a new object; when no zone matches, its fields stay as constructed.
            DeformableMeshStatusData item = new DeformableMeshStatusData();
            var zone = _deformableMeshController.DeformableMeshZones.Find(item2 => item2.Id == id);

            if (zone != null)
            {
                item.ZoneId = zone.Id;
                item.TileIndex = tileindex;
                item.HeightsArray = new float[zone.ArrayMesh[tileindex].vertices.Length];
                // Copies only each vertex's height, in vertex order, so a tile with 4 vertices
                // yields an array of 4 heights.
                for (int i = 0; i < zone.ArrayMesh[tileindex].vertices.Length; i++)
                {
                    item.HeightsArray[i] = zone.ArrayMesh[tileindex].vertices[i].y;

                }
            }

            return item;
        }

        

        void InitialStatusSent()
        {
            _initialStatusSent = true;
        }
        
        void InitializeDynamicSceneItems()
        {
            var items = FindObjectsOfType<MultiTag>();
            foreach(var item in items)
            {
                if(MultiTagUtils.HasTag(item.gameObject, Tags.DynamicSceneElement))
                {
                    item.gameObject.AddComponent<DynamicSceneItem>().Init(_vehicleService);
                }
            }
                  
        }

        public event EventHandler<TileModifiedEventArgs> TileModified;

        #region NETMESSAGES

       

        void InitNet()
        {
            //Simulation or Instructor Mode
            if (simMode.IsSimulationMode())
            { 
                // The server handler answers each client's request with a full snapshot.
                // _remoteUnloadZone exists here because the simulation branch of InitializeInScene
                // created it.
                netService.RegisterServerMessageHandler(NetMessageType.DEFORMABLEMESH_INITIALSTATUS, InitialStatusRequested);
                _remoteUnloadZone.Initialize(netService);
            }

            if (simMode.IsInstructorMode() )
            { 

                // The handler ids are kept so NetDispose can unregister them.
                initialStatusHandlerId = netService.RegisterClientMessageHandler<DeformableMeshesStatusNetMessage>(NetMessageType.DEFORMABLEMESH_INITIALSTATUS, InitialStatusReceived);
                tileModifiedHandlerId = netService.RegisterClientMessageHandler<DeformableMeshesStatusNetMessage>(NetMessageType.DEFORMABLEMESH_TILEMODIFIED, TileModifiedReceived);

                //Let's send first to server a request if there's any tile previously modified
                netService.ClientSendMessageToServer(NetMessageType.DEFORMABLEMESH_INITIALSTATUS, new EmptyNetMessage());

                // The vehicle may have no sand container, in which case this step is skipped.
                NetSupportSandContainer sandContainer = _vehicleService.MainVehicle.GetComponentInVehicle<NetSupportSandContainer>();

                if (ObjectUtil.IsNotNull(sandContainer))
                {
                    sandContainer.Initialize(netService);
                }

            }

                      
        }

      

        /// <summary>
        /// Unregisters the two client handlers that InitNet registers in instructor mode.
        /// </summary>
        void NetDispose()
        {
            netService.UnRegisterClientMessageHandler(initialStatusHandlerId);
            netService.UnRegisterClientMessageHandler(tileModifiedHandlerId);
        }

        void InitialStatusReceived(BaseNetMessage message)
        {
            var initStatus = message as DeformableMeshesStatusNetMessage;

            SetDeformableMeshesStatus(initStatus);
        }
        void TileModifiedReceived(BaseNetMessage message)
        {
            var initStatus = message as DeformableMeshesStatusNetMessage;

            SetDeformableMeshesStatus(initStatus);
        }

        void InitialStatusRequested(NetworkMessage netmsg)
        {

            // Runs as a coroutine so the snapshot is spread across frames instead of sent all at
            // once.
            StartCoroutine(SendMeshesStatus(netmsg));
            
        }

        IEnumerator SendMeshesStatus(NetworkMessage netmsg)
        {
            DeformableMeshesStatusNetMessage statusNetMessage = new DeformableMeshesStatusNetMessage();
            DeformableMeshStatusData data = new DeformableMeshStatusData();

            for (int i = 0; i < _deformableMeshController.DeformableMeshZones.Count; i++)
            {
                for (int j = 0; j < _deformableMeshController.DeformableMeshZones[i].ArrayMesh.Length; j++)
                {
                    data = GetDeformableMeshesStatus(_deformableMeshController.DeformableMeshZones[i].Id, j);
                    if (data != null)
                    {
                            statusNetMessage.Data = data;
                            // One message object is reused with new Data for each tile, and it
                            // goes only to the requesting connection.
                            netService.ServerSendMessageToClient(netmsg.conn, NetMessageType.DEFORMABLEMESH_INITIALSTATUS, statusNetMessage);
                    }
                    // Waits half a second after each tile, so 2 zones of 4 tiles take about 4
                    // seconds.
                    yield return new WaitForSeconds(0.5f);
                }
                
            }
            // Only after this first full snapshot do later tile changes get broadcast.
            this.InitialStatusSent();
        }

        void NotifyTileStatus(int zoneid, int tileindex)
        {
            DeformableMeshesStatusNetMessage message = new DeformableMeshesStatusNetMessage();
            DeformableMeshStatusData data = GetDeformableMeshesStatus(zoneid, tileindex);

            if (data != null)
            {
                message.Data = data;
                // Broadcast to all other connections as a live update, unlike the snapshot, which
                // goes to one client.
                netService.ServerSendMessageToOthers(NetMessageType.DEFORMABLEMESH_TILEMODIFIED, message);
            }        
        }

        public void NetNotifyMeshTileModified(int zoneid, int tileindex)
        {
            if (_initialStatusSent)
            {
                NotifyTileStatus(zoneid, tileindex);
            }
        }

        public void NotifyTileModified(int zoneid, int tileindex)
        {
            // Raises TileModified locally with the tile's current heights, apart from any network
            // broadcast.
            DeformableMeshStatusData data = GetDeformableMeshesStatus(zoneid, tileindex);

            OnTileModified(new TileModifiedEventArgs(zoneid, tileindex, data.HeightsArray));
        }

        #endregion NETMESSAGES

        #region EVENTS

        void OnTileModified(TileModifiedEventArgs e)
        {
            // Copying the delegate before the null check stops a handler removed on another thread
            // from causing a null call.
            EventHandler<TileModifiedEventArgs> handler = TileModified;
            if (handler != null) handler(this, e);
            e = null;
        }

        /// <summary>
        /// Handlers receive the height array built by GetDeformableMeshesStatus, with one entry per
        /// tile vertex.
        /// </summary>
        public class TileModifiedEventArgs : EventArgs
        {
            public int Zoneid;
            public int TileIndex;
            public float[] HeightsArray;

            public TileModifiedEventArgs(int zoneid, int tileIndex, float[] heightsArray)
            {
                Zoneid = zoneid;
                TileIndex = tileIndex;
                HeightsArray = heightsArray;
            }

            ~TileModifiedEventArgs()
            {
                HeightsArray = null;
            }
        }

        #endregion
    }
}
