using TellaDor.HUD;
using UnityEngine;

/// <summary>
/// The bus's HUD: the car's dashboard, and the instructor's events panel with the passengers.
/// </summary>
[ResourceAsset("Vehicles/BusHudData")]
public class BusHudData : IResourceBuilder
{
    public Object Build()
    {
        var hudData = (HUDVehicleData)new CarHudData().Build();
        hudData.instructorEventsPanel = Resources.Load<GameObject>("BusInstructorEventsPanel");
        return hudData;
    }
}
