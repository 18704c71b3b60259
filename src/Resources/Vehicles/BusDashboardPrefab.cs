using UnityEngine;

/// <summary>
/// The bus's dashboard on the in-game screen: the car's, with the bus's outline and its front and
/// back doors.
/// </summary>
[ResourceAsset("BusDashboard")]
public class BusDashboardPrefab : IResourceBuilder
{
    public Object Build()
    {
        var root = (GameObject)new CarDashboardPrefab().Build();
        root.name = "BusDashboard";
        DashboardPanels.VehicleType(root, 2);
        return root;
    }
}
