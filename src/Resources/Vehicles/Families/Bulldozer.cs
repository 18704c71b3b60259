using TellaDor.HUD;
using UnityEngine;

/// <summary>
/// The bulldozer: slow, heavy, with front and back work lights.
/// </summary>
[ResourceAsset("Vehicles/Bulldozer")]
public class Bulldozer : IResourceBuilder
{
    public Object Build()
    {
        return FamilyVehicle.Create("Bulldozer", new Vector3(3.5f, 3.4f, 6f), new Vector3(0f, 2.8f, -0.5f), 20000f, 3, 0.8f, 1.2f, 700f, 2000f, 400f);
    }
}

/// <summary>
/// The bulldozer's lamps: the car's and its work lights.
/// </summary>
[ResourceAsset("Vehicles/BulldozerLights")]
public class BulldozerLights : IResourceBuilder
{
    public Object Build()
    {
        var gameObject = (GameObject)new CarLights().Build();
        gameObject.name = "BulldozerLights";
        var lights = gameObject.GetComponent<VehicleLightsDescriptor>();
        lights.frontWorkLights = CarLights.Lamps(gameObject, "FrontWork");
        lights.backWorkLights = CarLights.Lamps(gameObject, "BackWork");
        return gameObject;
    }
}

[ResourceAsset("Vehicles/BulldozerHudData")]
public class BulldozerHudData : IResourceBuilder
{
    public Object Build()
    {
        return CarHudData.Create("BulldozerDashboard");
    }
}

/// <summary>
/// The bulldozer's dashboard on the in-game screen: its work lights' lamps.
/// </summary>
[ResourceAsset("BulldozerDashboard")]
public class BulldozerDashboardPrefab : IResourceBuilder
{
    public Object Build()
    {
        var root = new GameObject("BulldozerDashboard", typeof(RectTransform));
        DashboardPanels.Panel<HDES_BDZP_Lights>(root, "WorkLights");
        return root;
    }
}
