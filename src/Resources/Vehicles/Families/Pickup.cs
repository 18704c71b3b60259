using System.Collections.Generic;
using TellaDor.HUD;
using TellaDor.Services.Infraction;
using TellaDor.Vehicles;
using UnityEngine;
using VehicleDynamics;

/// <summary>
/// The pickup: a transfer box with four-wheel drive and a differential lock, and an inclinometer.
/// </summary>
[ResourceAsset("Vehicles/Pickup")]
public class Pickup : IResourceBuilder
{
    public Object Build()
    {
        var gameObject = FamilyVehicle.Create("Pickup", new Vector3(1.9f, 1.8f, 5.3f), new Vector3(-0.4f, 1.5f, 0.3f), 2200f, 5, 3f, 8f, 800f, 6000f, 80f);
        gameObject.AddComponent<Transfer>();
        gameObject.AddComponent<UserVehiclePickup>().activeInclinometer = true;
        return gameObject;
    }
}

[ResourceAsset("Vehicles/PickupHudData")]
public class PickupHudData : IResourceBuilder
{
    public Object Build()
    {
        return CarHudData.Create("PickupDashboard");
    }
}

/// <summary>
/// The infractions the pickup is checked for: the car's, and the differential locked at speed.
/// </summary>
[ResourceAsset("Vehicles/PickupInfractionFilter")]
public class PickupInfractionFilter : IResourceBuilder
{
    public Object Build()
    {
        var filter = (InfractionFilter)new CarInfractionFilter().Build();
        filter.ApplicableInfractions = new List<InfractionId>(filter.ApplicableInfractions) { InfractionId.Differential };
        return filter;
    }
}

/// <summary>
/// The pickup's dashboard on the in-game screen: failure lamps, the brakes', aids' and
/// drivetrain's lamps, the lights' lamps and the inclinometer.
/// </summary>
[ResourceAsset("PickupDashboard")]
public class PickupDashboardPrefab : IResourceBuilder
{
    public Object Build()
    {
        var root = new GameObject("PickupDashboard", typeof(RectTransform));
        DashboardPanels.Panel<HDES_PP_Failures>(root, "Failures");
        DashboardPanels.Panel<HDES_PP_Indicators>(root, "Indicators");
        DashboardPanels.Panel<HDES_PP_Lights>(root, "Lights");
        DashboardPanels.Panel<HDES_IG_InclinometerPanel>(root, "Inclinometer");
        return root;
    }
}
