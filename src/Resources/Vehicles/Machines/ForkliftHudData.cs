using TellaDor.HUD;
using UnityEngine;
/// <summary>
/// The forklift's HUD data, with no load panel, its fork mini camera on monitor 0.
/// </summary>
[ResourceAsset("Vehicles/ForkliftHudData")]
public class ForkliftHudData : MachineHudData
{
    public ForkliftHudData() : base(null)
    {
    }

    public override Object Build()
    {
        var hudData = (HUDVehicleData)base.Build();
        hudData.ForkMiniCameraMonitorIndex = 0;
        return hudData;
    }
}
