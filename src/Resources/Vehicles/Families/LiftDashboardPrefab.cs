using TellaDor.HUD;
using TellaDor.HUD.Prefabs;
using UnityEngine;

/// <summary>
/// The lift dashboard screen: it shows the lift's panel on its own monitor.
/// </summary>
[ResourceAsset("LiftDashboard")]
public class LiftDashboardPrefab : IResourceBuilder
{
    public Object Build()
    {
        return HudPrefabs.Screen<HSCR_LiftDashboard>("LiftDashboard").gameObject;
    }
}
