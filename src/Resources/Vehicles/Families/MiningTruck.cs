using TellaDor.HUD;
using UnityEngine;
using VehicleDynamics;

/// <summary>
/// The mining dump truck: six gears, a heavy body and a retarder.
/// </summary>
[ResourceAsset("Vehicles/MiningTruck")]
public class MiningTruck : IResourceBuilder
{
    public Object Build()
    {
        var gameObject = FamilyVehicle.Create("MiningTruck", new Vector3(6f, 6f, 11f), new Vector3(-1.8f, 4.5f, 3.5f), 40000f, 6, 1f, 2.5f, 700f, 2100f, 1000f);
        gameObject.AddComponent<SpeedControlDevice>().forcePerStep = 10000f;
        return gameObject;
    }
}

/// <summary>
/// The mining truck's statistics: the car's, with the time in each of its six gears.
/// </summary>
[ResourceAsset("Vehicles/MiningTruckStatisticsFilter")]
public class MiningTruckStatisticsFilter : IResourceBuilder
{
    public Object Build()
    {
        return CarStatisticsFilter.Create(6);
    }
}

[ResourceAsset("Vehicles/MiningTruckHudData")]
public class MiningTruckHudData : IResourceBuilder
{
    public Object Build()
    {
        return CarHudData.Create("MiningTruckDashboard");
    }
}

/// <summary>
/// The mining truck's dashboard on the in-game screen: the failure lamps, the fuel, temperature
/// and retarder bars and the lights' lamps.
/// </summary>
[ResourceAsset("MiningTruckDashboard")]
public class MiningTruckDashboardPrefab : IResourceBuilder
{
    public Object Build()
    {
        var root = new GameObject("MiningTruckDashboard", typeof(RectTransform));
        DashboardPanels.Panel<HDES_DP_Failures>(root, "Failures");
        var indicators = DashboardPanels.Panel<HDES_DP_Indicators>(root, "Indicators", 5);
        DashboardPanels.Scale(indicators.FuelBar, 0f, 1f);
        DashboardPanels.Scale(indicators.WaterTemperatureBar, 0f, 150f);
        DashboardPanels.Scale(indicators.ConverterOilTemperatureBar, 0f, 150f);
        DashboardPanels.Scale(indicators.HydraulicOilTemperatureBar, 0f, 150f);
        DashboardPanels.Scale(indicators.Retarder, 0f, 5f);
        DashboardPanels.Scale(indicators.RetarderOilTemperature, 0f, 150f);
        DashboardPanels.Panel<HDES_DP_Lights>(root, "Lights");
        return root;
    }
}
