/*
 * Central place where scene objects are created, spawned, released and destroyed, and where
 * listeners are told about each new object. Local objects come from an EntityPool: Create returns
 * them at once, while Spawn and SafeCreate finish through OnSpawn, which raises the creation
 * events and then runs the callbacks registered under the prefab name. When connected and the
 * prefab is a network object, NetCreate sends a spawn request instead. The server instantiates the
 * object, spawns it with client authority and replies with its netId, and the client matches the
 * reply to its stored callback by request id. Destroy sends a destroy request for networked
 * objects and otherwise returns the object to the pool. InitializeInScene must run before any
 * network use, because it registers the message handlers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using Zenject;
using TellaDor.Services.Network.Messages;

namespace TellaDor.Services
{
    /// <summary>
    /// Game object creation service, responsible of instituating all objects in a scenario. 
    /// Use <see cref="GameObjectCreationService.Create(GameObject)"/> to create/reuse objects that are pooled.
    /// Use <see cref="GameObjectCreationService.Spawn(GameObject, Action{GameObject})"/> to create 
    /// unpooled objects for the session.
    /// </summary>
    public class GameObjectCreationService : MonoService, IGameObjectCreationService
    {
        private EntityPool pool;
        private IBundleService _bundleService;
        private DiContainer _container;

        /// <summary>
        /// Callbacks waiting for a spawn, keyed by prefab name; several spawns of one prefab share
        /// a list.
        /// </summary>
        private Dictionary<string, List<Action<GameObject>>> spawnCallback;


        /// <summary>
        /// Event raised each time a GameObject is spawned/created by this service
        /// </summary>
        public event Action<GameObject> OnGameObjectCreation;

        /// <summary>
        /// Event raised each time a runtime object that is a <see cref="NetworkIdentity"/> and 
        /// NOT a player is spawned/created by this service
        /// </summary>
        public event Action<GameObject> OnNetGameObjectCreation;

        /// <summary>
        /// Event raised each time a replayable object is spawned/created by this service
        /// </summary>
        public event Action<GameObject> OnReplayGameObjectSpawn;


        #region Initialisation
        public override event ServiceReady OnServiceReady;

        public override event ServiceInitializationFailed OnServiceFailed;

        private INetworkService _netService;

        private INetworkMessageService _netMessageService;

        private NetworkMessageID networkMessageId;

        [Inject]
        private void Construct(IBundleService bundles, DiContainer container, INetworkService netService, INetworkMessageService netMessageService)
        {
            _bundleService = bundles;
            _container = container;
            _netMessageService = netMessageService;
            _netService = netService;
            spawnCallback = new Dictionary<string, List<Action<GameObject>>>();
            // The pool builds its own EntityFactory root GameObject, so each construction of this
            // service creates one.
            pool = new EntityPool(_bundleService, _container);
        }

        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            // CheckInstance comes from MonoService. When it reports a second instance, the failure
            // is raised and no message handlers are registered.
            if (CheckInstance())
            {
                if (OnServiceFailed != null)
                    OnServiceFailed(this, (int)ServiceInitErrorCodes.INSTANCED_TWICE, (int)CodeErrorLevel.ERROR, string.Format("Service {0} has been instanced twice", ServiceName));
                return;
            }

            RegisterNetMessages();
            OnServiceReady(this);
        }

      
        public void FinalizeInScene()
        {
            pool.Destroy();
            spawnCallback.Clear();
            // After this, Spawn, SafeCreate and the callback helpers cannot be used, because
            // spawnCallback stays null until Construct runs again.
            spawnCallback = null;
            NetFinalize();
        }
        #endregion



        #region Create/Store/Retreive
        public bool IsEntityAvailable(string entityName)
        {
            return pool.HasObject(entityName);
        }

        /// <summary>
        /// Warms the prefab cache without creating an instance; the callback does nothing.
        /// </summary>
        public void LoadEntity(string entityName)
        {
            pool.LoadEntity(entityName, (GameObject o) => { });
        }

        /// <summary>
        /// Hands back the cached prefab itself, not an instance of it.
        /// </summary>
        public void GetEntity(string entityName, Action<GameObject> onLoad)
        {
            pool.GetPrefab(entityName, onLoad);
        }


        /// <summary>
        /// The factory throws when the prefab for entityname has not been loaded yet; SafeCreate
        /// covers that case.
        /// </summary>
        public GameObject Create(string entityname)
        {
            GameObject go = pool.GetObject(entityname);
            BroadcastEvents(go);
            return go;
        }

        public GameObject Create(GameObject prefab)
        {
            GameObject go = pool.GetObject(prefab);
            BroadcastEvents(go);
            return go;
        }


        #endregion


        #region Spawn/Release

        public void Spawn(GameObject prefab, Action<GameObject> onLoad)
        {
            // The callback is registered before asking the pool, because the pool calls OnSpawn
            // synchronously for a prefab.
            RegisterCallback(prefab.name, onLoad);
            pool.GetObject(prefab, OnSpawn);
        }


        /// <summary>
        /// Works whether or not the prefab is loaded yet: the pool either delivers at once or after
        /// the bundle load.
        /// </summary>
        public void SafeCreate(string entityName, Action<GameObject> onLoad)
        {
            RegisterCallback(entityName, onLoad);
            pool.GetObject(entityName, OnSpawn);
        }

        public void Release(GameObject spawned)
        {
            pool.ReleaseObject(spawned);
        }

        private void OnSpawn(GameObject spawnedGo)
        {
            BroadcastEvents(spawnedGo);
            CallCallback(spawnedGo);
        }

        private void RegisterCallback(string name, Action<GameObject> callback)
        {
            if (!spawnCallback.ContainsKey(name))
                spawnCallback.Add(name, new List<Action<GameObject>>());

            spawnCallback[name].Add(callback);
        }

        private void CallCallback(GameObject spawnedGo)
        {
            // The key is the instance name passed through RemoveCloneSuffix, which must equal the
            // name the callback was registered under in RegisterCallback.
            for (int i = 0; i < spawnCallback[StringUtils.RemoveCloneSuffix(spawnedGo.name)].Count; i++)
                spawnCallback[StringUtils.RemoveCloneSuffix(spawnedGo.name)][i](spawnedGo);

            // Every callback queued under that name runs with this instance, and then the entry is
            // dropped.
            spawnCallback[StringUtils.RemoveCloneSuffix(spawnedGo.name)].Clear();
            spawnCallback.Remove(StringUtils.RemoveCloneSuffix(spawnedGo.name));
        }
        #endregion


        #region EventBroadcaser
        /// <summary>
        /// Order is network-object event, then replay event, then the general creation event; one
        /// object can raise all three.
        /// </summary>
        private void BroadcastEvents(GameObject spawnedGo)
        {
            if (NetGameObjectUtils.IsRuntimeNetObject(spawnedGo))
                if(ObjectUtil.IsNotNull(OnNetGameObjectCreation))
                    OnNetGameObjectCreation(spawnedGo);

            if (GameObjectUtils.IsReplayObject(spawnedGo))
                if (ObjectUtil.IsNotNull(OnReplayGameObjectSpawn))
                    OnReplayGameObjectSpawn(spawnedGo);


            if (ObjectUtil.IsNotNull(OnGameObjectCreation))
                OnGameObjectCreation(spawnedGo);
        }

        #endregion

        private List<NetworkIdentity> spawnedIdentities = new List<NetworkIdentity>();
        private Dictionary<int, Action<GameObject>> netSpawnCallback = new Dictionary<int, Action<GameObject>>();
        /// <summary>
        /// Static, so ids keep increasing across instances of this service. Each NetCreate takes
        /// the next value, and SpawnResponse receives it back.
        /// </summary>
        private static int requestId;

        private void RegisterNetMessages()
        {
            // Spawn and destroy requests are handled on the server side and the spawn response on
            // the client side. Only the client handler's id is kept, for unregistering in
            // NetFinalize.
            _netMessageService.RegisterServerMessageHandler(NetMessageType.SPAWN_REQUEST, SpawnRequest);
            _netMessageService.RegisterServerMessageHandler(NetMessageType.DESTROY_REQUEST, NetDestroy);
            networkMessageId = _netMessageService.RegisterClientMessageHandler<SpawnResponseNetMessage>(NetMessageType.SPAWN_RESPONSE, SpawnResponse);
        }


        public void NetCreate(GameObject prefab, Action<GameObject> onNetSpawn)
        {
            // When offline, or for prefabs that are not network objects, this falls back to a
            // local pooled Spawn, so onNetSpawn is called either way.
            if (!_netService.IsConnected() || !NetGameObjectUtils.IsNetGameObject(prefab))
            {
                Spawn(prefab, onNetSpawn);
                return;
            }

            requestId++;
            netSpawnCallback.Add(requestId, onNetSpawn);
            // Sends both the asset name and the assetId, so the server can use a registered prefab
            // or load the bundle by name.
            _netMessageService.ClientSendMessageToServer(NetMessageType.SPAWN_REQUEST, new SpawnRequestNetMessage(requestId, prefab.name, prefab.GetComponent<NetworkIdentity>().assetId));
        }

        private void SpawnRequest(NetworkMessage message)
        {
            SpawnRequestNetMessage spawnRequest = message.ReadMessage<SpawnRequestNetMessage>();
            // A prefab already registered with the network service under this assetId is used
            // directly. Otherwise the asset is loaded from bundles by name, and the spawn finishes
            // in the load callback.
            GameObject registeredGo = _netService.GetRegisteredGameObject(spawnRequest.assetId);
            if (ObjectUtil.IsNotNull(registeredGo))
            {
                FinishSpawn(message.conn, registeredGo, spawnRequest.requestId);
                return;
            }
            _bundleService.LoadAsset(StringUtils.ToBundlePrefabString(spawnRequest.assetName), (UnityEngine.Object go) =>
            {
                FinishSpawn(message.conn, go as GameObject, spawnRequest.requestId);
            });
        }


        private void FinishSpawn(NetworkConnection conn, GameObject registeredGo, int requestId)
        {
            // Server-side instances bypass the pool and are tracked in spawnedIdentities, so the
            // host can destroy them in NetFinalize.
            GameObject go = _container.InstantiatePrefab(registeredGo);
            NetworkServer.Spawn(go);
            NetworkIdentity identity = go.GetComponent<NetworkIdentity>();
            // Giving the requesting connection authority is what later lets NetDestroy accept that
            // client's destroy request.
            identity.AssignClientAuthority(conn);
            spawnedIdentities.Add(identity);
            _netMessageService.ServerSendMessageToClient(conn, NetMessageType.SPAWN_RESPONSE, new SpawnResponseNetMessage(requestId, identity.netId));
        }


        private void SpawnResponse(BaseNetMessage message)
        {
            SpawnResponseNetMessage response = message as SpawnResponseNetMessage;
            // The netId from the server is resolved to the local copy created by the network
            // spawn. It is injected here because it was not created through the container on this
            // client.
            GameObject go = ClientScene.FindLocalObject(response.instanceId);
            _container.InjectGameObject(go);
            BroadcastEvents(go);
            // The request id echoed by the server selects the NetCreate callback, which is then
            // removed so each id is answered once.
            netSpawnCallback[response.requestId](go);
            netSpawnCallback.Remove(response.requestId);
        }


        public void Destroy(GameObject goToDestroy)
        {
            if (ObjectUtil.IsNull(goToDestroy))
                return;

            NetworkIdentity identity = goToDestroy.GetComponent<NetworkIdentity>();
            // Networked objects, when connected, are destroyed by asking the server. Anything else
            // goes back to the pool rather than being destroyed.
            if (identity != null && _netService.IsConnected())
            {
                _netMessageService.ClientSendMessageToServer(NetMessageType.DESTROY_REQUEST, new DestroyRequestNetMessage(identity));
            }
            else
            {
                Release(goToDestroy);
            }
        }

        /// <summary>
        /// Waits time seconds in a coroutine on this component, then applies the same rules as the
        /// single-argument Destroy.
        /// </summary>
        public void Destroy(GameObject goToDestroy, float time)
        {
            StartCoroutine(DestroyDelayed(goToDestroy, time));
        }


        IEnumerator DestroyDelayed(GameObject go, float time)
        {
            yield return new WaitForSeconds(time);
            Destroy(go);
        }

        private void NetDestroy(NetworkMessage netmsg)
        {
            var msg = netmsg.ReadMessage<DestroyRequestNetMessage>();
            if (ObjectUtil.IsNotNull(msg.identity))
            {
                GameObject go = NetworkServer.FindLocalObject(msg.identity.netId);
                if (ObjectUtil.IsNotNull(go))
                {
                    NetworkConnection owner = go.GetComponent<NetworkIdentity>().clientAuthorityOwner;
                    // Objects without an authority owner can be destroyed on any client's request;
                    // owned objects only on their owner's request.
                    if (owner == null || owner == netmsg.conn)
                        NetworkServer.Destroy(go);
                }
            }
        }


        public void NetFinalize()
        {
            // Non-host peers only unregister the client handler. The host also destroys every
            // object it spawned for clients, skipping those already gone.
            _netMessageService.UnRegisterClientMessageHandler(networkMessageId);
            // Servers that are in charge of spawning runtime objects need to manually destroy them
            if (!_netService.IsHost())
                return;

            for (int i = 0; i <spawnedIdentities.Count; i++)
            {
                if (ObjectUtil.IsNull(spawnedIdentities[i]))
                    continue;

                NetworkServer.Destroy(spawnedIdentities[i].gameObject);
            }
            spawnedIdentities.Clear();
            spawnedIdentities = null;
        }

        public void OnExerciseEndInScene()
        {
            IsServiceReady = false;
        }
    } 
}
