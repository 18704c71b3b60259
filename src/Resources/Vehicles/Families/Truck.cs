using TellaDor.HUD;
using TellaDor.Services.Audio.Managers;
using UnityEngine;
using VehicleDynamics;

/// <summary>
/// The truck: eight gears, a retarder and the brake assistant.
/// </summary>
[ResourceAsset("Vehicles/Truck")]
public class Truck : IResourceBuilder
{
    public Object Build()
    {
        var gameObject = FamilyVehicle.Create("Truck", new Vector3(2.5f, 3.6f, 9f), new Vector3(-0.6f, 2.5f, 3.8f), 12000f, 8, 1.5f, 3.5f, 600f, 2500f, 300f);
        gameObject.AddComponent<SpeedControlDevice>();
        gameObject.AddComponent<BrakeAssistant>().frontOffset = 4.6f;
        return gameObject;
    }
}

/// <summary>
/// The truck's statistics: the car's, with the time in each of its eight gears.
/// </summary>
[ResourceAsset("Vehicles/TruckStatisticsFilter")]
public class TruckStatisticsFilter : IResourceBuilder
{
    public Object Build()
    {
        return CarStatisticsFilter.Create(8);
    }
}

[ResourceAsset("Vehicles/TruckHudData")]
public class TruckHudData : IResourceBuilder
{
    public Object Build()
    {
        return CarHudData.Create("TruckDashboard");
    }
}

/// <summary>
/// The truck's sounds: the car's, the brake assistant's warnings and the air brake.
/// </summary>
[ResourceAsset("Vehicles/TruckSounds")]
public class TruckSounds : IResourceBuilder
{
    public Object Build()
    {
        var sounds = ScriptableObject.CreateInstance<VehicleSounds>();
        var brakeAssistant = new GameObject("BrakeAssistantAudioManager");
        var manager = brakeAssistant.AddComponent<BrakeAssistantAudioManager>();
        manager.audioSourceOrange = Source(brakeAssistant, "BrakeAssistantOrange");
        manager.audioSourceRed = Source(brakeAssistant, "BrakeAssistantRed");
        sounds.AudioManagers = new[] { Resources.Load<GameObject>("Audio/CarAudioManagers"), brakeAssistant, new GameObject("AirBrakeAudioManager", typeof(AirBrakeAudioManager)) };
        return sounds;
    }

    private static AudioSource Source(GameObject parent, string name)
    {
        var source = new GameObject(name).AddComponent<AudioSource>();
        source.transform.SetParent(parent.transform, false);
        source.clip = Resources.Load<AudioClip>("Audio/" + name);
        source.loop = true;
        return source;
    }
}

/// <summary>
/// The truck's dashboard on the in-game screen: speed and rpm needles, the digital rpm, the gear
/// readout, the engine's and the brakes' lamps, the lights' lamps, its outline and the brake
/// assistant.
/// </summary>
[ResourceAsset("TruckDashboard")]
public class TruckDashboardPrefab : IResourceBuilder
{
    public Object Build()
    {
        var root = new GameObject("TruckDashboard", typeof(RectTransform));
        DashboardPanels.Scale(DashboardPanels.Panel<HDES_TP_Velocity>(root, "Velocity").VelocityNeedle, 0f, 120f, 120f, -120f);
        DashboardPanels.Scale(DashboardPanels.Panel<HDES_TP_RPM>(root, "RPM").RPMNeedle, 0f, 2500f, 120f, -120f);
        DashboardPanels.Panel<HDES_TP_LedRPM>(root, "LedRPM");
        DashboardPanels.Panel<HDES_TP_Gear>(root, "Gear");
        var engine = DashboardPanels.Panel<HDES_TP_PressionHeatBatteryOthers>(root, "Engine", 4);
        DashboardPanels.Scale(engine.HeatNeedle, 0f, 150f, 60f, -60f);
        DashboardPanels.Scale(engine.BarNeedle, 0f, 10f, 60f, -60f);
        DashboardPanels.Panel<HDES_TP_RetarderAbsAsrOthers>(root, "Brakes", 5);
        DashboardPanels.Panel<HDES_TP_Lights>(root, "Lights");
        DashboardPanels.VehicleType(root, 0);
        var brakeAssistant = DashboardPanels.Panel<HDES_BrakeAssistant>(root, "BrakeAssistant");
        brakeAssistant.GreenColor = Color.green;
        brakeAssistant.YellowColor = Color.yellow;
        brakeAssistant.OrangeColor = new Color(1f, 0.5f, 0f);
        brakeAssistant.RedColor = Color.red;
        brakeAssistant.DefaultColor = Color.white;
        return root;
    }
}
