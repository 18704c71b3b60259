using TellaDor.HUD;
using UnityEngine;

/// <summary>
/// A machine's HUD data: the load panel its in-game screen adds, if it has one.
/// </summary>
public abstract class MachineHudData : IResourceBuilder
{
    private readonly string _loadPanel;

    protected MachineHudData(string loadPanel)
    {
        _loadPanel = loadPanel;
    }

    public Object Build()
    {
        var hudData = ScriptableObject.CreateInstance<HUDVehicleData>();
        hudData.AdditionalIGPanel = _loadPanel == null ? null : Resources.Load<GameObject>(_loadPanel);
        hudData.instructorEventsPanel = Resources.Load<GameObject>("InstructorEventsPanel");
        return hudData;
    }
}
