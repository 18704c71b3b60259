using TellaDor.HUD;
using UnityEngine;

/// <summary>
/// The bus's HUD: its dashboard, and the instructor's events panel with the passengers.
/// </summary>
[ResourceAsset("Vehicles/BusHudData")]
public class BusHudData : IResourceBuilder
{
    public Object Build()
    {
        var hudData = CarHudData.Create("BusDashboard");
        hudData.instructorEventsPanel = Resources.Load<GameObject>("BusInstructorEventsPanel");
        return hudData;
    }
}
