/*
 * Builds the wheel loader's in-game load panel through the shared LoadPanelPrefab.
 */
using UnityEngine;
using TellaDor.HUD;

[ResourceAsset("LoaderLoadPanel")]
public class LoaderLoadPanel : LoadPanelPrefab
{
    public LoaderLoadPanel() : base("LoaderLoadPanel", HDES_IG_LoadPanel.VehicleType.IsLoader)
    {
    }
}
