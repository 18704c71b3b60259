using TellaDor.Services.Network.Messages;
using UnityEngine;
using UnityEngine.Networking;

namespace TellaDor.Services
{
    /// <summary>
    /// The unload zone of the server: cargo another station reports unloaded there is dropped at
    /// the zone (onto the terrain under it) by the cargo manager.
    /// </summary>
    public class RemoteUnloadZone : MonoBehaviour
    {
        private INetworkMessageService _netService;

        public void Initialize(INetworkMessageService netService)
        {
            _netService = netService;
            _netService.RegisterServerMessageHandler(NetMessageType.UNLOAD_CARGO, OnUnloadCargo);
        }

        private void OnUnloadCargo(NetworkMessage message)
        {
            var unload = message.ReadMessage<UnloadCargoNetMessage>();
            var zone = FindObjectOfType<UnloadZoneDescriptor>();
            Vector3 position = ObjectUtil.IsNotNull(zone) ? zone.transform.position : transform.position;
            Debug.Log("RemoteUnloadZone: " + unload.addedCargo + " of " + unload.cargoType + " unloaded");
            GetComponent<MiningOperationsService>().GetCargoManager().Unload(position, unload.addedCargo, unload.cargoType);
        }

        private void OnDestroy()
        {
            _netService?.UnRegisterServerMessageHandler(NetMessageType.UNLOAD_CARGO);
        }
    }
}
