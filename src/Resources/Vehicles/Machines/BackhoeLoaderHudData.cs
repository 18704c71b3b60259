using UnityEngine;
/// <summary>
/// The backhoe loader's HUD data: its load panel.
/// </summary>
[ResourceAsset("Vehicles/BackhoeLoaderHudData")]
public class BackhoeLoaderHudData : MachineHudData
{
    public BackhoeLoaderHudData() : base("BackhoeLoaderLoadPanel")
    {
    }
}
