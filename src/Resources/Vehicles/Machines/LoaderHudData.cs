using UnityEngine;
/// <summary>
/// The wheel loader's HUD data: its load panel.
/// </summary>
[ResourceAsset("Vehicles/LoaderHudData")]
public class LoaderHudData : MachineHudData
{
    public LoaderHudData() : base("LoaderLoadPanel")
    {
    }
}
