using TellaDor.HUD;
using TellaDor.Services.Audio.Managers;
using UnityEngine;

/// <summary>
/// The lift: slow, two gears, an automatic gearbox that its direction lever (D, N, R) drives, and its
/// turtle mode switch.
/// </summary>
[ResourceAsset("Vehicles/Lift")]
public class Lift : IResourceBuilder
{
    public Object Build()
    {
        var gameObject = FamilyVehicle.Create("Lift", new Vector3(1.2f, 2.2f, 2.5f), new Vector3(0f, 1.9f, 0f), 3000f, 2, 1f, 2f, 800f, 3000f, 40f);
        gameObject.GetComponent<VehicleDynamics.Vehicle>().automatic = true;
        gameObject.AddComponent<VehicleDynamics.RabbitTurtleControl>();
        return gameObject;
    }
}

/// <summary>
/// The lift's sounds: its motor (start, stop, reverse), the belt alarm, the horn, the warning of
/// an engine or fuel breakdown and the weather.
/// </summary>
[ResourceAsset("Vehicles/LiftSounds")]
public class LiftSounds : MachineSounds
{
    public LiftSounds() : base(typeof(LiftMotorAudioManager), typeof(AlarmAudioManager), typeof(HornAudioManager), typeof(ErrorPanelAudioManager),
        typeof(EnvironmentAudioManager))
    {
    }
}

/// <summary>
/// The lift's HUD data: its panel on the in-game screen, the same panel as the lift dashboard
/// screen's (flat and in VR), and the pivot the screen places on the lift.
/// </summary>
[ResourceAsset("Vehicles/LiftHudData")]
public class LiftHudData : IResourceBuilder
{
    public Object Build()
    {
        var hudData = CarHudData.Create("LiftPanel");
        hudData.vehicleDashboard = hudData.AdditionalIGPanel;
        hudData.vehicleDashboardVR = hudData.AdditionalIGPanel;
        hudData.pivotDashboardVR = Resources.Load<GameObject>("LiftDashboardVRPivot");
        return hudData;
    }
}

/// <summary>
/// The lift's panel: warning lamps, the water temperature and fuel bars, the weather and daytime
/// icons, their descriptors on its root (where the lift dashboard screen reads them).
/// </summary>
[ResourceAsset("LiftPanel")]
public class LiftPanelPrefab : IResourceBuilder
{
    public Object Build()
    {
        var root = new GameObject("LiftPanel", typeof(RectTransform));
        DashboardPanels.PanelOn<HDES_LSP_LightIndicators>(root);
        var waterAndFuel = DashboardPanels.PanelOn<HDES_LSP_WaterHeatAndFuel>(root, 2);
        waterAndFuel.MaxWaterTemperature = 120f;
        waterAndFuel.WaterWarningTemperature = 100f;
        waterAndFuel.FuelWarningLevel = 0.15f;
        var weather = DashboardPanels.PanelOn<HDES_LSP_WeatherAndDayTime>(root);
        weather.WeatherImages = Sprites<TellaDor.Services.EnvironmentService.EnvironmentParams.TWeather>("LSP_Weather");
        weather.DayTimeImages = Sprites<TellaDor.Services.EnvironmentService.EnvironmentParams.TDaytime>("LSP_Daytime");
        return root;
    }

    private static Sprite[] Sprites<T>(string prefix) where T : System.Enum
    {
        return System.Array.ConvertAll((T[])System.Enum.GetValues(typeof(T)), value => Resources.Load<Sprite>(prefix + value));
    }
}
