using UnityEngine;
/// <summary>
/// The excavator's HUD data, with no load panel.
/// </summary>
[ResourceAsset("Vehicles/ExcavatorHudData")]
public class ExcavatorHudData : MachineHudData
{
    public ExcavatorHudData() : base(null)
    {
    }
}
