using TellaDor.HUD;
using TellaDor.Services.Audio.Managers;
using UnityEngine;
using VehicleDynamics;

/// <summary>
/// The bulldozer: slow, heavy, with front and back work lights and its blade, lowered down to 5 cm
/// over the ground; within 10 cm of the ground (the tracks' rear) its edge is held on the ground,
/// where it drags.
/// </summary>
[ResourceAsset("Vehicles/Bulldozer")]
public class Bulldozer : IResourceBuilder
{
    public Object Build()
    {
        var gameObject = FamilyVehicle.Create("Bulldozer", new Vector3(3.5f, 3.4f, 6f), new Vector3(0f, 2.8f, -0.5f), 20000f, 3, 0.8f, 1.2f, 700f, 2000f, 400f);
        var tracksRear = Part(gameObject.transform, "TracksRear", new Vector3(0f, 0f, -3f));
        var blade = gameObject.AddComponent<MachineryBlade>();
        blade.blade = Part(gameObject.transform, "Blade", new Vector3(0f, 0.5f, 3.5f));
        blade.lowest = 0.05f;
        var edge = Part(blade.blade, "BladeEdge", Vector3.zero);
        var orientation = edge.gameObject.AddComponent<BladeOrientationHelper>();
        TellaDor.HUD.Prefabs.HudPrefabs.Serialized(orientation, "rearTransform", tracksRear);
        TellaDor.HUD.Prefabs.HudPrefabs.Serialized(orientation, "deadZone", 0.1f);
        edge.gameObject.AddComponent<BladeDraggingTrigger>().ground = tracksRear;
        return gameObject;
    }

    private static Transform Part(Transform parent, string name, Vector3 position)
    {
        var part = new GameObject(name).transform;
        part.SetParent(parent, false);
        part.localPosition = position;
        return part;
    }
}

/// <summary>
/// The bulldozer's sounds: the car's, and its blade's moves and dragging.
/// </summary>
[ResourceAsset("Vehicles/BulldozerSounds")]
public class BulldozerSounds : FamilySounds
{
    public BulldozerSounds() : base(typeof(MachineryBladeAudioManager), typeof(BladeDraggingAudioManager))
    {
    }
}

/// <summary>
/// The bulldozer's lamps: the car's, its work lights and, as the snow plough's blade vehicle, its
/// rear emergency lights.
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
        lights.rearEmergencyLights = CarLights.Lamps(gameObject, "RearEmergency");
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
