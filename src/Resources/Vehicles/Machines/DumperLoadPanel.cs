/*
 * Builds the dumper's in-game load panel through the shared LoadPanelPrefab.
 */
using UnityEngine;
using TellaDor.HUD;

[ResourceAsset("DumperLoadPanel")]
public class DumperLoadPanel : LoadPanelPrefab
{
    public DumperLoadPanel() : base("DumperLoadPanel", HDES_IG_LoadPanel.VehicleType.IsDumper)
    {
    }
}
