/*
 * Turns action ids raised in code into one-poll button presses on the Rewired custom controller
 * tagged FalseEvents. Initialize binds the controller and builds a table from action id to button
 * element id out of that controller's custom map for the player. ThrowsAction marks an action
 * pressed. Each input-source update writes every queued status to its mapped element and then
 * resets all statuses to false.
 */
using System.Collections.Generic;
using System.Linq;
using Rewired;
using TellaDor.Services;

public class FalseEventsControllerForRewired : CustomControllerForRewired
{
    /// <summary>
    /// Keyed by action id. Entries are removed only by Dispose, so after a press the action is
    /// written as released on each later poll.
    /// </summary>
    private readonly Dictionary<int, bool> currentStatus = new Dictionary<int, bool>();

    [Zenject.Inject] private IInputService inputService;

    private Dictionary<int, int> actionIdToButtonElementIdDict;

    private CustomController FalseEventsCustomController
    {
        get { return rewiredController; }
    }

    public bool ExistCustomController()
    {
        return ObjectUtil.IsNotNull(FalseEventsCustomController);
    }

    public override void Initialize()
    {
        base.Initialize();
        InitMap();
    }

    void InitMap()
    {
        // Without a controller, the action-to-element table stays unset.
        if (ObjectUtil.IsNull(FalseEventsCustomController))
        {
            return;
        }

        ControllerMap map = GetMap(FalseEventsCustomController);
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
            // When two button maps carry the same action id, the later one overwrites the earlier
            // entry.
            actionIdToButtonElementIdDict[actionElementMap.actionId] =
                actionElementMap.elementIdentifierId;
        }

        return actionIdToButtonElementIdDict;
    }

    public void ThrowsAction(int actionId)
    {
        this.currentStatus[actionId] = true;
    }

    public override void Dispose()
    {
        base.Dispose();

        this.currentStatus.Clear();
    }

    public override void GetInputsFromHardware()
    {
        foreach (var pair in currentStatus)
        {
            int actionId = pair.Key;
            bool value = pair.Value;
            int buttonElementId;
            // Actions with no button in the map are skipped.
            if (!actionIdToButtonElementIdDict.TryGetValue(actionId, out buttonElementId))
                continue;
            FalseEventsCustomController.SetButtonValueById(buttonElementId, value);
        }

        // Example: ThrowsAction(7) followed by one poll writes true to action 7's element; after
        // this reset the next poll writes false.
        CollectionUtils.SetValueToAll(currentStatus, false);
    }
    
    public override string GetControllerName()
    {
        return "FalseEvents";
    }
}
