/*
 * Turns PI_EVENT network messages into one-poll button presses on the Rewired custom controller
 * tagged Net. Initialize binds the controller, builds a table from action id to button element id
 * out of its custom map, and hooks message handling to the host starting and stopping; if already
 * connected, it registers at once. A received event marks its action pressed. Each input-source
 * update writes every status to its mapped element and resets all statuses to false. Dispose
 * removes the subscriptions and clears pending statuses.
 */
using System.Collections.Generic;
using System.Linq;
using Rewired;
using TellaDor.Services;
using TellaDor.Services.Network.Messages;
using UnityEngine.Networking;

public class NetControllerForRewired : CustomControllerForRewired
{
    [Zenject.Inject] private INetworkService netService;
    [Zenject.Inject] private INetworkMessageService netMessageService;
    [Zenject.Inject] private IInputService inputService;

    private readonly Dictionary<int, bool> currentStatus = new Dictionary<int, bool>();
    private Dictionary<int, int> actionIdToButtonElementIdDict;
    
    private NetworkMessageID networkMessageId;
    private bool subscribedToNet;

    private CustomController NetCustomController
    {
        get { return rewiredController; }
    }

    public override void Initialize()
    {
        base.Initialize();

        // With no controller, neither the map nor the network handlers are set up, so
        // currentStatus stays empty and polling writes nothing.
        if (NetCustomController == null)
            return;

        InitMap();
        SubscribeToNet();
    }

    void SubscribeToNet()
    {
        // The flag stops repeated calls from adding the host event handlers twice; Dispose clears
        // it.
        if (subscribedToNet)
            return;
        subscribedToNet = true;

        netService.OnHostStarted += SubscribeMessages;
        netService.OnHostStopped += UnsubscribeMessages;

        if (netService.IsConnected())
            SubscribeMessages();
    }

    void SubscribeMessages()
    {
        netMessageService.RegisterServerBroadcastOthers<PIEventNetMessage>(NetMessageType.PI_EVENT);
        // The returned handler id is kept so UnsubscribeMessages can remove this exact handler.
        networkMessageId = netMessageService.RegisterClientMessageHandler<PIEventNetMessage>(NetMessageType.PI_EVENT, ReceiveEvent);
    }

    void UnsubscribeMessages()
    {
        netMessageService.UnRegisterClientMessageHandler(networkMessageId);
        netMessageService.UnRegisterServerMessageHandler(NetMessageType.PI_EVENT);
    }
    
    void InitMap()
    {
        ControllerMap map = GetMap(NetCustomController);
        actionIdToButtonElementIdDict = CreateActionIdToButtonElementIdDict(map);
    }
    
    ControllerMap GetMap(CustomController controller)
    {
        return ReInput.players.GetPlayer(GetPlayerName()).controllers.maps.GetAllMaps(ControllerType.Custom)
            .FirstOrDefault(map => map.controllerId == controller.id);
    }

    Dictionary<int, int> CreateActionIdToButtonElementIdDict(ControllerMap map)
    {
        Dictionary<int, int> actionIdToButtonElementIdDict = new Dictionary<int, int>();

        foreach (ActionElementMap actionElementMap in map.ButtonMaps)
        {
            // A later button map with the same action id overwrites the earlier entry.
            actionIdToButtonElementIdDict[actionElementMap.actionId] =
                actionElementMap.elementIdentifierId;
        }

        return actionIdToButtonElementIdDict;
    }

    void ReceiveEvent(MessageBase netMsg)
    {
        PIEventNetMessage PIEventNetMessage = netMsg as PIEventNetMessage;
        // Other message types, events that arrive before the table exists, and action ids with no
        // mapped button are dropped, so currentStatus only holds mapped ids.
        if (PIEventNetMessage == null || actionIdToButtonElementIdDict == null ||
            !actionIdToButtonElementIdDict.ContainsKey(PIEventNetMessage.actionId))
            return;
        currentStatus[PIEventNetMessage.actionId] = true;
    }

    public override void Dispose()
    {
        base.Dispose();

        if (subscribedToNet)
        {
            netService.OnHostStarted -= SubscribeMessages;
            netService.OnHostStopped -= UnsubscribeMessages;
            if (netService.IsConnected())
                UnsubscribeMessages();
            subscribedToNet = false;
        }

        this.currentStatus.Clear();
    }

    public override void GetInputsFromHardware()
    {
        foreach (var pair in currentStatus)
        {
            int actionId = pair.Key;
            bool value = pair.Value;
            int buttonElementId;
            if (!actionIdToButtonElementIdDict.TryGetValue(actionId, out buttonElementId))
                continue;
            NetCustomController.SetButtonValueById(buttonElementId, value);
        }

        // Entries stay in the dictionary as false, so an event is seen as pressed for one poll and
        // as released on the next.
        CollectionUtils.SetValueToAll(currentStatus, false);
    }
    
    public override string GetControllerName()
    {
        return "Net";
    }
}
