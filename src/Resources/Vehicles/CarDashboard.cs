/*
 * Builds the car's dashboard resources: a settings asset for the speedometer and tachometer, and
 * the dashboard panel object whose components point at their child images, texts and templates.
 * One helper wires both gauges. The tachometer then gets a units text and three circle images, and
 * the lights panel gets one lamp per light field. Only objects and references are set here.
 */
using TellaDor.HUD;
using TellaDor.HUD.Prefabs;
using Types;
using UnityEngine;
using UnityEngine.UI;
using VehicleBuilder;

/// <summary>
/// The car's gauges: a speedometer to 220 km/h and a tachometer to 8000 rpm, both from 120 to
/// -120 degrees.
/// </summary>
[ResourceAsset("Vehicles/CarSerializedSettings")]
public class CarSerializedSettings : IResourceBuilder
{
    public Object Build()
    {
        var settings = ScriptableObject.CreateInstance<SerializedSettings>();
        // Both gauges sweep 240 degrees, from 120 at zero to -120 at their maximum. The speed
        // gauge's maximum is 220.
        settings.SpeedSettings = new SpeedSerializedSettings.Settings { ValueMax = 220, NeedleVelocity = 5f, ZeroValueAngle = 120f, MaxValueAngle = -120f, ValueRange = 20, SeparatorsRange = 10 };
        // The three origin ranges rise 1000, 5000, 6500, all below the 8000 maximum. The
        // tachometer built below has matching Green, Orange and Red circle images.
        settings.RPMSettings = new RPMSerializedSettings.Settings { ValueMax = 8000, NeedleVelocity = 5f, ZeroValueAngle = 120f, MaxValueAngle = -120f, ValueRange = 1000, SeparatorsRange = 500, TextPercentage = 1000, OriginGreenRange = 1000, OriginOrangeRange = 5000, OriginRedRange = 6500 };
        return settings;
    }
}

/// <summary>
/// The car's dashboard panel on the in-game screen: its day and night backgrounds, its gauges
/// and its lights' lamps.
/// </summary>
[ResourceAsset("CarDashboard")]
public class CarDashboardPrefab : IResourceBuilder
{
    public Object Build()
    {
        var root = new GameObject("CarDashboard", typeof(RectTransform));
        var controlPanel = HudPrefabs.Child(root.transform, "ControlPanel").AddComponent<HDES_ControlPanel>();
        // The day and night backgrounds are two separate images under the control panel.
        controlPanel.DayFullBackground = HudPrefabs.Child(controlPanel, "Day").AddComponent<Image>();
        controlPanel.NightFullBackground = HudPrefabs.Child(controlPanel, "Night").AddComponent<Image>();
        Gauge(HudPrefabs.Child(root.transform, "Speedometer").AddComponent<HDES_Speedometer>());
        var tachometer = HudPrefabs.Child(root.transform, "Tachometer").AddComponent<HDES_Tachometer>();
        Gauge(tachometer);
        tachometer._unitsText = HudPrefabs.Child(tachometer, "Units").AddComponent<Text>();
        // Only the tachometer sets _hasCircles and gets circle images; the speedometer has none.
        tachometer._hasCircles = true;
        tachometer._circleGTransform = HudPrefabs.Child(tachometer, "Green").AddComponent<Image>().transform;
        tachometer._circleOTransform = HudPrefabs.Child(tachometer, "Orange").AddComponent<Image>().transform;
        tachometer._circleRTransform = HudPrefabs.Child(tachometer, "Red").AddComponent<Image>().transform;
        var lights = HudPrefabs.Child(root.transform, "Lights").AddComponent<HDES_TP_Lights>();
        // Each lamp comes from DashboardPanels.Lamp under the lights object, one per light field.
        lights.PositionLights = DashboardPanels.Lamp(lights, "Position");
        lights.BeamLights = DashboardPanels.Lamp(lights, "Beam");
        lights.FullBeamLights = DashboardPanels.Lamp(lights, "FullBeam");
        lights.LeftBlinker = DashboardPanels.Lamp(lights, "LeftBlinker");
        lights.RightBlinker = DashboardPanels.Lamp(lights, "RightBlinker");
        lights.Warning = DashboardPanels.Lamp(lights, "Warning");
        lights.FrontFogLights = DashboardPanels.Lamp(lights, "FrontFog");
        lights.RearFogLights = DashboardPanels.Lamp(lights, "RearFog");
        return root;
    }

    private static void Gauge(HDES_Dashboard gauge)
    {
        // The label holds a Text with a Tick image under it and serves as the gauge's value label
        // template. The separator is a second template image.
        GameObject label = HudPrefabs.Child(gauge, "Label");
        label.AddComponent<Text>();
        HudPrefabs.Child(label.transform, "Tick").AddComponent<Image>();
        gauge._valueLabelTemplateTransform = label.transform;
        gauge._separatorsTemplateTransform = HudPrefabs.Child(gauge, "Separator").AddComponent<Image>().transform;
        gauge.TargetTransform = HudPrefabs.Child(gauge, "Target").AddComponent<Image>().transform;
        // TargetDown and Needle are bare child objects; only their transforms are kept.
        gauge.TargetDownTransform = HudPrefabs.Child(gauge, "TargetDown").transform;
        gauge._needleTransform = HudPrefabs.Child(gauge, "Needle").transform;
        // Both gauges get the same night label color.
        gauge._labelColorNight = new Color(1f, 0.6f, 0.2f);
    }
}
