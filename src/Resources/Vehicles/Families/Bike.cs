using TellaDor.HUD;
using UnityEngine;
using VehicleDynamics;

/// <summary>
/// The motorbike: five gears, a light body, a high-revving engine and 12345.6 km on its odometer.
/// </summary>
[ResourceAsset("Vehicles/Bike")]
public class Bike : IResourceBuilder
{
    public Object Build()
    {
        var gameObject = FamilyVehicle.Create("Bike", new Vector3(0.8f, 1.2f, 2.1f), new Vector3(0f, 1.3f, -0.2f), 250f, 5, 4f, 8f, 1200f, 10000f, 15f);
        gameObject.GetComponent<Vehicle>().odometerAtStart = 12345.6f;
        return gameObject;
    }
}

[ResourceAsset("Vehicles/BikeHudData")]
public class BikeHudData : IResourceBuilder
{
    public Object Build()
    {
        return CarHudData.Create("BikeDashboard");
    }
}

/// <summary>
/// The motorbike's dashboard on the in-game screen: rpm and fuel needles, the gear and the
/// failure lamps, the lights' lamps and the odometers.
/// </summary>
[ResourceAsset("BikeDashboard")]
public class BikeDashboardPrefab : IResourceBuilder
{
    public Object Build()
    {
        var root = new GameObject("BikeDashboard", typeof(RectTransform));
        DashboardPanels.Scale(DashboardPanels.Panel<HDES_BP_RPM>(root, "RPM").RPMNeedle, 0f, 10000f, 120f, -120f);
        DashboardPanels.Scale(DashboardPanels.Panel<HDES_BP_Gasoline>(root, "Gasoline").FuelNeedle, 0f, 1f, 45f, -45f);
        DashboardPanels.Panel<HDES_BP_BikeFailures>(root, "Failures");
        DashboardPanels.Panel<HDES_BP_Lights>(root, "Lights");
        DashboardPanels.Panel<HDES_BP_Odometers>(root, "Odometers");
        return root;
    }
}
