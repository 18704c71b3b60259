/*
 * Builds the backhoe loader's in-game load panel through the shared LoadPanelPrefab.
 */
using UnityEngine;
using TellaDor.HUD;

[ResourceAsset("BackhoeLoaderLoadPanel")]
public class BackhoeLoaderLoadPanel : LoadPanelPrefab
{
    public BackhoeLoaderLoadPanel() : base("BackhoeLoaderLoadPanel", HDES_IG_LoadPanel.VehicleType.IsBackhoeLoader)
    {
    }
}
