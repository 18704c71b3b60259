using UnityEngine;
/// <summary>
/// The forklift's HUD data, with no load panel.
/// </summary>
[ResourceAsset("Vehicles/ForkliftHudData")]
public class ForkliftHudData : MachineHudData
{
    public ForkliftHudData() : base(null)
    {
    }
}
