using TellaDor.Services.Network.Messages;
using UnityEngine;

/// <summary>
/// On an instructor station, the vehicle's sand container reports its unloads to the server's
/// unload zone.
/// </summary>
public class NetSupportSandContainer : MonoBehaviour
{
    private INetworkMessageService _netService;

    public void Initialize(INetworkMessageService netService)
    {
        _netService = netService;
        var container = GetComponent<TellaDor.Services.UnloadZoneContainer>();
        if (container != null)
        {
            container.OnUnloaded += (position, volume, cargoType) =>
                _netService.ClientSendMessageToServer(NetMessageType.UNLOAD_CARGO, new UnloadCargoNetMessage(volume, cargoType));
        }
    }
}
