/*
 * Builds the instructor's HUD objects in code: the screen, the vehicle readout, and the events
 * panel, whose toggles each carry an HDES_PI_Value holding the action id they send. Build creates
 * the panel root and fills in the fixed sections. It then resolves the simulator mode and network
 * service from the Zenject project container to decide whether cameras, failures, camera streaming
 * and spawn points are added, so the result depends on the state at build time. Small helpers
 * create a named child through HudPrefabs.Child, add a Toggle or Button, and wire it into a
 * ToggleGroup and a descriptor field.
 */
using System.Collections.Generic;
using System.Linq;
using TellaDor.Networking.Message;
using TellaDor.PlayMaker.Actions;
using TellaDor.Services;
using TellaDor.Services.AWSCamera;
using TellaDor.Services.EnvironmentService;
using TellaDor.SimulatorModes;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace TellaDor.HUD.Prefabs
{
    [ResourceAsset("InstructorScreen")]
    public class InstructorScreenPrefab : IResourceBuilder
    {
        /// <summary>
        /// Delegates to the shared screen builder with HSCR_InstructorScreen and hands back its
        /// GameObject.
        /// </summary>
        public Object Build()
        {
            return HudPrefabs.Screen<HSCR_InstructorScreen>("InstructorScreen").gameObject;
        }
    }

    /// <summary>
    /// The instructor's readout of the student's vehicle: gears, speed and hand brake.
    /// </summary>
    public static class InstructorPanelPrefab
    {
        /// <summary>
        /// Hangs an HDES_IG_InstructorPanel child off the parent and fills its fields with children
        /// named after them. The events panel calls this before anything else, so the readout is
        /// the first child of its root.
        /// </summary>
        public static void AddTo(GameObject parent)
        {
            HDES_IG_InstructorPanel panel = HudPrefabs.Child(parent.transform, "InstructorPanel").AddComponent<HDES_IG_InstructorPanel>();
            panel.gears = Gear(panel, "AutomaticGear");
            panel.littleGear = Gear(panel, "Gear");
            // Only ValueText is set on the speed display: a TextMeshPro text in a child named
            // Velocity.
            panel.velocity = new AbstractHComponentDescriptor.UnitsDisplay { ValueText = HudPrefabs.Child(panel, "Velocity").AddComponent<TMPro.TextMeshProUGUI>() };
            panel.handBrake = DashboardPanels.Lamp(panel, "HandBrake");
        }

        private static AbstractHComponentDescriptor.LedGearTMPText Gear(Component parent, string name)
        {
            GameObject gear = HudPrefabs.Child(parent, name);
            // The Short and Long arrow images are children of the gear text's own object, not of
            // the panel.
            return new AbstractHComponentDescriptor.LedGearTMPText { Gear = gear.AddComponent<TMPro.TextMeshProUGUI>(), ShortGearArrow = HudPrefabs.Child(gear.transform, "Short").AddComponent<Image>(), LongGearArrow = HudPrefabs.Child(gear.transform, "Long").AddComponent<Image>() };
        }
    }

    /// <summary>
    /// The instructor's events panel: the traffic intensity, environment, user behaviour, obstacle
    /// distance and traffic event toggles, each sending its PI action, the vehicle's
    /// telemetry, the failures, camera stream and spawn points of a live session (a simulation,
    /// or one the instructor's station joined) and the camera buttons where the instructor's
    /// cameras run (a replay, the instructor's station).
    /// </summary>
    [ResourceAsset("InstructorEventsPanel")]
    public class InstructorEventsPanelPrefab : IResourceBuilder
    {
        public Object Build()
        {
            // The root has a RectTransform from the start, so every child created under it sits
            // under a UI transform.
            GameObject panel = new GameObject("InstructorEventsPanel", typeof(RectTransform));
            InstructorPanelPrefab.AddTo(panel);
            HDES_PI_TrafficIntensity traffic = HudPrefabs.Child(panel.transform, "TrafficIntensity").AddComponent<HDES_PI_TrafficIntensity>();
            // One ToggleGroup on the traffic object makes the four intensity toggles exclusive.
            ToggleGroup group = traffic.gameObject.AddComponent<ToggleGroup>();
            traffic.noneTrafficButton = Toggle(traffic, group, "TrafficNone", RewiredActions.TrafficNone);
            traffic.fewTrafficButton = Toggle(traffic, group, "TrafficLow", RewiredActions.TrafficLow);
            traffic.mediumTrafficButton = Toggle(traffic, group, "TrafficModerate", RewiredActions.TrafficModerate);
            traffic.manyTrafficButton = Toggle(traffic, group, "TrafficHigh", RewiredActions.TrafficHigh);

            HDES_PI_Environment environment = HudPrefabs.Child(panel.transform, "Environment").AddComponent<HDES_PI_Environment>();
            ToggleGroup weathers = HudPrefabs.Child(environment, "Weather").AddComponent<ToggleGroup>();
            environment.SunnyButton = Weather(weathers, EnvironmentParams.TWeather.SUNNY);
            environment.CloudyButton = Weather(weathers, EnvironmentParams.TWeather.CLOUDY);
            environment.RainyButton = Weather(weathers, EnvironmentParams.TWeather.RAINY);
            environment.FrozenButton = Weather(weathers, EnvironmentParams.TWeather.ICY);
            environment.HailButton = Weather(weathers, EnvironmentParams.TWeather.HAIL);
            environment.SnowButton = Weather(weathers, EnvironmentParams.TWeather.SNOW);
            ToggleGroup daytimes = HudPrefabs.Child(environment, "Daytime").AddComponent<ToggleGroup>();
            // Parent and group are the same object here, so the daytime toggles sit directly under
            // Daytime with no slot, unlike the weather toggles.
            environment.DawnButton = Toggle(daytimes, daytimes, "DaytimeDawn", RewiredActions.Of(EnvironmentParams.TDaytime.DAWN));
            environment.DayButton = Toggle(daytimes, daytimes, "DaytimeDay", RewiredActions.Of(EnvironmentParams.TDaytime.DAY));
            environment.SunsetButton = Toggle(daytimes, daytimes, "DaytimeDusk", RewiredActions.Of(EnvironmentParams.TDaytime.DUSK));
            environment.NightButton = Toggle(daytimes, daytimes, "DaytimeNight", RewiredActions.Of(EnvironmentParams.TDaytime.NIGHT));
            GameObject intensities = HudPrefabs.Child(HudPrefabs.Child(HudPrefabs.Child(environment, "Intensity").transform, "Choices").transform, "Row");
            // A null group leaves the three intensity toggles independent, each on or off by
            // itself. They sit three levels down, under Intensity, Choices and Row.
            environment.LowIntensityButton = Toggle(intensities.transform, null, "IntensityLow", RewiredActions.Of(EnvironmentParams.TIntensity.LOW));
            environment.ModerateIntensityButton = Toggle(intensities.transform, null, "IntensityModerate", RewiredActions.Of(EnvironmentParams.TIntensity.MODERATE));
            environment.HighIntensityButton = Toggle(intensities.transform, null, "IntensityHigh", RewiredActions.Of(EnvironmentParams.TIntensity.HIGH));

            // Action ids run on from ObstacleDistance by position, so the third distance sends
            // ObstacleDistance + 2. The whole name is lowered, so the field looked up is the
            // lowered name plus DistanceButton, and the child objects only get the first letter
            // back in upper case.
            Choices(HudPrefabs.Child(panel.transform, "ObstacleDistance").AddComponent<HDES_PI_DistanceObstacles>(), "DistanceButton",
                RewiredActions.ObstacleDistances.Select((d, i) => (d.Name.ToLowerInvariant(), RewiredActions.ObstacleDistance + i)));
            // Every TrafficEventAction.Kind value, in declaration order, needs a public field on
            // HDES_PI_Traffic named after it plus Selectable. The name is used as it stands, so
            // its case must match the field.
            Choices(HudPrefabs.Child(panel.transform, "TrafficEvents").AddComponent<HDES_PI_Traffic>(), "Selectable",
                System.Enum.GetValues(typeof(TrafficEventAction.Kind)).Cast<TrafficEventAction.Kind>().Select(e => (e.ToString(), RewiredActions.Of(e))));
            // User behaviour has two exclusive groups: breathalyzer with four levels and tiredness
            // with three (NONE, MEDIUM, HIGH).
            HDES_PI_UserBehavior behavior = HudPrefabs.Child(panel.transform, "UserBehavior").AddComponent<HDES_PI_UserBehavior>();
            ToggleGroup breathalyzer = HudPrefabs.Child(behavior, "Breathalyzer").AddComponent<ToggleGroup>();
            behavior.NoneBreathalyzerSelectable = Toggle(breathalyzer, breathalyzer, "NoneBreathalyzer", RewiredActions.Of(BreathalyzerLevel.NONE));
            behavior.LowBreathalyzerSelectable = Toggle(breathalyzer, breathalyzer, "LowBreathalyzer", RewiredActions.Of(BreathalyzerLevel.LOW));
            behavior.MediumBreathalyzerSelectable = Toggle(breathalyzer, breathalyzer, "MediumBreathalyzer", RewiredActions.Of(BreathalyzerLevel.MEDIUM));
            behavior.HighBreathalyzerSelectable = Toggle(breathalyzer, breathalyzer, "HighBreathalyzer", RewiredActions.Of(BreathalyzerLevel.HIGH));
            ToggleGroup tiredness = HudPrefabs.Child(behavior, "Tiredness").AddComponent<ToggleGroup>();
            behavior.NoneTirednessSelectable = Toggle(tiredness, tiredness, "NoneTiredness", RewiredActions.Of(TirednessLevel.NONE));
            behavior.MediumTirednessSelectable = Toggle(tiredness, tiredness, "MediumTiredness", RewiredActions.Of(TirednessLevel.MEDIUM));
            behavior.HighTirednessSelectable = Toggle(tiredness, tiredness, "HighTiredness", RewiredActions.Of(TirednessLevel.HIGH));
            HDES_PI_Telemetry telemetry = HudPrefabs.Child(panel.transform, "Telemetry").AddComponent<HDES_PI_Telemetry>();
            // The canvas group and its NoTelemetry child are created bare; NoTelemetry gets no
            // component here.
            telemetry.TelemetryCanvasGroup = HudPrefabs.Child(telemetry, "TelemetryCanvas").AddComponent<CanvasGroup>();
            HudPrefabs.Child(telemetry.TelemetryCanvasGroup, "NoTelemetry");
            // Resolved from the project-wide Zenject container when Build runs, so the panel
            // reflects the mode and connection at that moment and not later changes.
            var modes = ProjectContext.Instance.Container.Resolve<ISimulatorModes>();
            // Replay mode gets cameras only. An instructor station that is not connected gets
            // cameras only. A connected instructor station gets cameras plus the live sections.
            // Any other mode gets the live sections without cameras.
            if (modes.IsReplayMode() || modes.IsInstructorMode())
            {
                Cameras(panel);
                if (!modes.IsInstructorMode() || !ProjectContext.Instance.Container.Resolve<INetworkService>().IsConnected())
                {
                    return panel;
                }
            }
            Failures(panel);
            CamStreamingAndBrowser(panel);
            HDES_PI_Spawn spawn = HudPrefabs.Child(panel.transform, "Spawn").AddComponent<HDES_PI_Spawn>();
            ToggleGroup spawns = spawn.gameObject.AddComponent<ToggleGroup>();
            // Exactly two spawn points, indices 1 and 2, share one exclusive group.
            spawn.SpawnButtons = new List<Selectable> { SpawnPoint(spawns, 1), SpawnPoint(spawns, 2) };
            return panel;
        }

        /// <summary>
        /// A toggle per breakdown the instructor can trigger (BreakdownEngineFailure…) and the
        /// restore button, each sending its PI action.
        /// </summary>
        private static void Failures(GameObject panel)
        {
            HDES_PI_Failure failures = HudPrefabs.Child(panel.transform, "Failures").AddComponent<HDES_PI_Failure>();
            failures.BreakdownSelectables = new List<BreakdownSelectable>();
            // One toggle per breakdown id except NoFuel, in enum order, named Breakdown plus the
            // member name. They have no group, so several can be on at once.
            foreach (VehicleDynamics.Breakdown.Id id in System.Enum.GetValues(typeof(VehicleDynamics.Breakdown.Id)))
            {
                if (id != VehicleDynamics.Breakdown.Id.NoFuel)
                {
                    failures.BreakdownSelectables.Add(Breakdown(Toggle(failures, null, "Breakdown" + id, RewiredActions.Of(id)), id));
                }
            }
            GameObject restore = HudPrefabs.Child(failures, "BreakdownRestore");
            // Restore is a plain Button rather than a toggle, but it still sends its action
            // through HDES_PI_Value.
            restore.AddComponent<HDES_PI_Value>().actionId = RewiredActions.Restore;
            // Its BreakdownSelectable carries the enum's default, the member whose value is zero.
            failures.restoreButton = Breakdown(restore.AddComponent<Button>(), default(VehicleDynamics.Breakdown.Id));
        }

        /// <summary>
        /// The station's security camera stream with its on/off button (CameraStream) and
        /// message, and the button that opens the product's web page (Browser).
        /// </summary>
        private static void CamStreamingAndBrowser(GameObject panel)
        {
            HDES_PI_CamStreamingAndBrowser streaming = HudPrefabs.Child(panel.transform, "CamStreaming").AddComponent<HDES_PI_CamStreamingAndBrowser>();
            streaming.PlayVlc = HudPrefabs.Child(streaming, "Video").AddComponent<PlayVLC>();
            streaming.foscamButtonOff = HudPrefabs.Child(streaming, "CameraStream").AddComponent<Button>();
            // The On image is a child of the CameraStream button, not of the panel.
            streaming.foscamButtonOn = HudPrefabs.Child(streaming.foscamButtonOff, "On").AddComponent<Image>();
            streaming.infoGO = HudPrefabs.Child(streaming, "Info");
            // The info message starts hidden; its Text is still added to it.
            streaming.infoGO.SetActive(false);
            streaming.infoText = streaming.infoGO.AddComponent<Text>();
            streaming.BrowserButton = HudPrefabs.Child(streaming, "Browser").AddComponent<Button>();
        }

        private static BreakdownSelectable Breakdown(Selectable selectable, VehicleDynamics.Breakdown.Id id)
        {
            // BreakdownSelectable goes on the selectable's own object and keeps a reference back
            // to it along with the id.
            BreakdownSelectable breakdown = selectable.gameObject.AddComponent<BreakdownSelectable>();
            breakdown.breakdown = id;
            breakdown.component = selectable;
            return breakdown;
        }

        /// <summary>
        /// The instructor's camera buttons, where the instructor's cameras run: the student's
        /// driving and next external view and a free view, for the instructor's camera, the
        /// observer's, and the clone toggle that moves both.
        /// </summary>
        private static void Cameras(GameObject panel)
        {
            Transform cameras = HudPrefabs.Child(panel.transform, "Cameras").transform;
            CameraButton(cameras, "CameraStudentDriving", CAMERA_TYPES.DRIVING_CAMERA, APPLY_ON_CAMERA.PI_CAMERA);
            CameraButton(cameras, "CameraStudentExternal", CAMERA_TYPES.EXTERNAL_CAMERA, APPLY_ON_CAMERA.PI_CAMERA);
            CameraButton(cameras, "CameraFree", CAMERA_TYPES.FREE_CAMERA, APPLY_ON_CAMERA.PI_CAMERA);
            CameraButton(cameras, "ObserverStudentExternal", CAMERA_TYPES.EXTERNAL_CAMERA, APPLY_ON_CAMERA.PO_CAMERA);
            // The clone toggle is a free camera applied to both cameras and flagged IsCloneButton.
            CameraButton(cameras, "CameraClone", CAMERA_TYPES.FREE_CAMERA, APPLY_ON_CAMERA.BOTH).IsCloneButton = true;
        }

        private static HDES_PI_CameraButton CameraButton(Transform parent, string name, CAMERA_TYPES type, APPLY_ON_CAMERA applyOn)
        {
            GameObject item = HudPrefabs.Child(parent, name);
            // The Toggle joins no group, so the camera buttons are not made exclusive here.
            item.AddComponent<Toggle>();
            HDES_PI_CameraButton button = item.AddComponent<HDES_PI_CameraButton>();
            button.CameraButtonType = type;
            button.ApplyOnCamera = applyOn;
            // Every camera button built here sets ShowStudentCamera.
            button.ShowStudentCamera = true;
            return button;
        }

        /// <summary>
        /// A spawn point toggle in a slot of its own, named after its number (SpawnPoint2).
        /// </summary>
        private static Selectable SpawnPoint(ToggleGroup group, int index)
        {
            // For index 2 this makes SpawnPoint2Slot with a SpawnPoint2 child that holds the
            // toggle.
            GameObject item = HudPrefabs.Child(HudPrefabs.Child(group, "SpawnPoint" + index + "Slot").transform, "SpawnPoint" + index);
            Toggle toggle = item.AddComponent<Toggle>();
            toggle.group = group;
            item.AddComponent<HDES_PI_SpawnValue>().SpawnPointIndex = index;
            return toggle;
        }

        /// <summary>
        /// Toggles of one group in slots of their own for the descriptor's fields named choice +
        /// suffix, each sending its PI action.
        /// </summary>
        private static void Choices(Component descriptor, string suffix, IEnumerable<(string Choice, int ActionId)> choices)
        {
            ToggleGroup group = descriptor.gameObject.AddComponent<ToggleGroup>();
            foreach (var (choice, actionId) in choices)
            {
                // Only the first character is upper-cased for the object names. A choice must not
                // be empty, or indexing it throws.
                string name = char.ToUpperInvariant(choice[0]) + choice.Substring(1);
                // The field is found by name through reflection. A choice with no matching public
                // field makes GetField return null, and SetValue then throws.
                descriptor.GetType().GetField(choice + suffix).SetValue(descriptor, Toggle(HudPrefabs.Child(descriptor, name + "Slot").transform, group, name, actionId));
            }
        }

        /// <summary>
        /// A weather toggle in a slot of its own, named after the weather (WeatherRainy).
        /// </summary>
        private static EnvironmentSelectable Weather(ToggleGroup group, EnvironmentParams.TWeather weather)
        {
            string name = RewiredActions.Name("Weather", weather);
            Toggle toggle = Toggle(HudPrefabs.Child(group, name + "Slot").transform, group, name, RewiredActions.Of(weather));
            // EnvironmentSelectable sits on the toggle's object and points back at the toggle.
            EnvironmentSelectable selectable = toggle.gameObject.AddComponent<EnvironmentSelectable>();
            selectable.component = toggle;
            return selectable;
        }

        private static Toggle Toggle(Component parent, ToggleGroup group, string name, int actionId)
        {
            GameObject item = HudPrefabs.Child(parent, name);
            Toggle toggle = item.AddComponent<Toggle>();
            // A null group leaves the toggle ungrouped.
            toggle.group = group;
            // Every toggle built here is paired with an HDES_PI_Value carrying its action id.
            item.AddComponent<HDES_PI_Value>().actionId = actionId;
            return toggle;
        }
    }
}
