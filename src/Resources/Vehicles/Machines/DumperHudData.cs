using UnityEngine;
/// <summary>
/// The dumper's HUD data: its load panel.
/// </summary>
[ResourceAsset("Vehicles/DumperHudData")]
public class DumperHudData : MachineHudData
{
    public DumperHudData() : base("DumperLoadPanel")
    {
    }
}
