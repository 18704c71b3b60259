/*
 * Fills a Rewired InputManagerData asset with fixed data. Build adds one player and then the
 * actions. The ordered Actions array takes ids 0 to 31 by position. The numbered, environment and
 * cockpit actions keep the ids they carry, and the script actions come last. It then adds one
 * custom controller per tag, with its element-to-action renames. The maps follow: one keyboard map
 * per keyboard mode, with only Driving enabled, then the instructor's PI keyboard map and the
 * mouse map. All sources are static, so every build yields the same data.
 */
using System.Collections.Generic;
using System.Linq;
using TellaDor.Services.AWSCamera;
using TellaDor.Services.EnvironmentService;
using Rewired;
using UnityEngine;

/// <summary>
/// The Rewired input manager's data: the player, the actions the program reads, the custom
/// controllers, and the keyboard maps (a layout for each keyboard mode, and the instructor's keys) and
/// the mouse map.
/// </summary>
[ResourceAsset(ReInput.InputManagerResource)]
public class RewiredInputManager : IResourceBuilder
{
    /// <summary>
    /// nameof yields only the last identifier, so the player is named "Automotive" and the
    /// namespace never reaches the string.
    /// </summary>
    public const string PlayerName = nameof(TellaDor.Services.PlayerInput.Automotive);

    /// <summary>
    /// Each action's id is its place here; the light switches' ids are the ones the lights read.
    /// </summary>
    private static readonly string[] Actions =
    {
        "Steer", "Throttle", "Brake", "Clutch", "GearUp", "GearDown", "Ignition", "Warning", "SideLight", "DippedBeam",
        "FullBeam", "LeftBlinker", "RightBlinker", "FrontFog", "RearFog", "HandBrake", "Wipers", "KeyOn",
        "Retarder", "Transfer", "DifferentialLock", "Dump", "Boom", "Stick", "Bucket", "Swing", "Lift", "Tilt", "SideShift", "ForwardShift",
        "SideshiftLeft", "SideshiftRight"
    };

    /// <summary>
    /// Actions whose ids the program reads by number: the seat belt, the horn, the siren, escape, the next
    /// spawn point, the restore of the breakdowns, the camera views (the external views 1 to 8 among them),
    /// the instructor's traffic intensities, the full beam's flash, the rear emergency lights and the bus's stop requests.
    /// </summary>
    private static readonly Dictionary<int, string> NumberedActions = new Dictionary<int, string> { { TellaDor.Services.InputButtonMap.Belt, "Belt" }, { 33, "Horn" }, { TellaDor.Services.ButtonID.SIM_SIREN, "Siren" },
        { TellaDor.PlayMaker.Actions.WaitForEscapePressedAction.EscapeInputAction, "Escape" }, { 109, "NextSpawnPoint" }, { RewiredActions.Restore, "Restore" },
        { TellaDor.Services.ButtonCode.CAM_BTN_DRIVING, "CameraDriving" }, { TellaDor.Services.ButtonCode.CAM_BTN_EXTERNAL, "CameraExternal" }, { TellaDor.Services.ButtonCode.CAM_BTN_TRAFFIC, "CameraTraffic" }, { TellaDor.Services.ButtonCode.CAM_BTN_ENVIRONMENT, "CameraScene" }, { TellaDor.Services.ButtonCode.CAM_BTN_CINEMATIC, "CameraCinematic" },
        { TellaDor.Services.ButtonCode.GLASSES_CHANGE_CAM_1, "CameraExternal1" }, { TellaDor.Services.ButtonCode.GLASSES_CHANGE_CAM_2, "CameraExternal2" }, { TellaDor.Services.ButtonCode.GLASSES_CHANGE_CAM_3, "CameraExternal3" }, { TellaDor.Services.ButtonCode.GLASSES_CHANGE_CAM_4, "CameraExternal4" },
        { TellaDor.Services.ButtonCode.GLASSES_CHANGE_CAM_5, "CameraExternal5" }, { TellaDor.Services.ButtonCode.GLASSES_CHANGE_CAM_6, "CameraExternal6" }, { TellaDor.Services.ButtonCode.GLASSES_CHANGE_CAM_7, "CameraExternal7" }, { TellaDor.Services.ButtonCode.GLASSES_CHANGE_CAM_8, "CameraExternal8" },
        { VehicleLightsController.LightID.LightBurst.InputAction, "LightBurst" }, { VehicleLightsController.LightID.Emergency.InputAction, "EmergencyLights" },
        { TellaDor.Services.ButtonCode.OPEN_CAMERA_CONFIG, "CameraConfiguration" }, { RewiredActions.TrafficNone, "TrafficNone" }, { RewiredActions.TrafficLow, "TrafficLow" },
        { RewiredActions.TrafficModerate, "TrafficModerate" }, { RewiredActions.TrafficHigh, "TrafficHigh" },
        { TellaDor.Services.InputAction.Horizontal, "Horizontal" }, { TellaDor.Services.InputAction.Vertical, "Vertical" }, { TellaDor.Services.InputAction.Horizontal2, "Horizontal2" }, { TellaDor.Services.InputAction.Vertical2, "Vertical2" },
        { TellaDor.Services.InputAction.RightMouse, "RightMouse" }, { TellaDor.Services.InputAction.Shift, "Shift" }, { 373, "StopRequest2" }, { 374, "StopRequest" },
        { 376, "RightMouseButton" }, { ActionsConstants.Undo, "Undo" }, { ActionsConstants.Redo, "Redo" }, { ActionsConstants.EndEdit, "EndEdit" }, { ActionsConstants.CameraToDefault, "CameraToDefault" },
        { VehicleLightsController.LightID.FrontWorkLight.InputAction, "FrontWorkLight" }, { VehicleLightsController.LightID.BackWorkLight.InputAction, "BackWorkLight" },
        { 450, "FrontDoor" }, { 451, "BackDoors" }, { 452, "BladeLift" }, { 453, "BladeTilt" }, { 454, "Stabilizers" } };

    /// <summary>
    /// The cockpit's own actions from id 300 (its key, hand brake lever, retarder and gear lever
    /// positions, automatic gearbox, pad, turtle mode, inching and dead-man pedals and the machines'
    /// rabbit and turtle switch), and the rotary lights that the lights read.
    /// </summary>
    private static IEnumerable<KeyValuePair<int, string>> CockpitActions()
    {
        // Ids come from position, so the 30 names take 300 to 329. Key1 is 300, and GearN, the
        // eighth name, is 307. Inserting a name shifts every id after it. The rotary lights,
        // appended last, keep the id their light defines rather than taking 330.
        return new[]
        {
            "Key1", "Key2", "HandbrakeParking", "Retarder0", "Retarder1", "Retarder2", "Retarder3", "GearN", "Gear1", "Gear2", "Gear3",
            "Gear4", "Gear5", "Gear6", "GearR", "AutomaticMode", "Drive", "DriveReducer", "Neutral", "Reverse", "ReverseReducer",
            "DPadUp", "DPadDown", "DPadLeft", "DPadRight", "DPadCenter", "TurtleMode", "InchingPedal", "DeadMan", "RabbitTurtleMode"
        }.Select((name, i) => new KeyValuePair<int, string>(300 + i, name)).Append(new KeyValuePair<int, string>(VehicleLightsController.LightID.Rotary.InputAction, "RotaryLights"));
    }

    /// <summary>
    /// The actions the exercise scripts wait for by name (Input.WaitAction).
    /// </summary>
    private static readonly Dictionary<int, string> ScriptActions = new Dictionary<int, string> { { 400, "Continue" } };

    /// <summary>
    /// The instructor's environment, user behaviour, bus passenger, breakdown, traffic event and
    /// obstacle distance actions.
    /// </summary>
    private static IEnumerable<KeyValuePair<int, string>> EnvironmentActions()
    {
        // Each enum block starts at the base id that RewiredActions gives it. The passenger
        // request blocks start at StopRequest(0) and UploadRequest(0) and are offset by passenger
        // type. Breakdowns and traffic events take the id that RewiredActions.Of returns for each
        // value. The event kind Restore is skipped here; NumberedActions lists a Restore action of
        // its own. Obstacle distances take consecutive ids from ObstacleDistance in list order,
        // each named by its Name.
        return Names<EnvironmentParams.TWeather>("Weather", RewiredActions.Weather).Concat(Names<EnvironmentParams.TDaytime>("Daytime", RewiredActions.Daytime))
            .Concat(Names<EnvironmentParams.TIntensity>("Intensity", RewiredActions.Intensity))
            .Concat(Names<BreathalyzerLevel>("Breathalyzer", RewiredActions.Breathalyzer)).Concat(Names<TirednessLevel>("Tiredness", RewiredActions.Tiredness))
            .Concat(Names<TellaDor.Services.Passengers.PassengerType>("StopRequest", RewiredActions.StopRequest(0)))
            .Concat(Names<TellaDor.Services.Passengers.PassengerType>("UploadRequest", RewiredActions.UploadRequest(0)))
            .Append(new KeyValuePair<int, string>(RewiredActions.ReleasePassengersRequests, "ReleasePassengersRequests"))
            .Concat(System.Enum.GetValues(typeof(VehicleDynamics.Breakdown.Id)).Cast<VehicleDynamics.Breakdown.Id>().Select(b => new KeyValuePair<int, string>(RewiredActions.Of(b), "Breakdown" + b)))
            .Concat(System.Enum.GetValues(typeof(TellaDor.PlayMaker.Actions.TrafficEventAction.Kind)).Cast<TellaDor.PlayMaker.Actions.TrafficEventAction.Kind>()
                .Where(e => e != TellaDor.PlayMaker.Actions.TrafficEventAction.Kind.Restore).Select(e => new KeyValuePair<int, string>(RewiredActions.Of(e), e.ToString())))
            .Concat(RewiredActions.ObstacleDistances.Select((d, i) => new KeyValuePair<int, string>(RewiredActions.ObstacleDistance + i, d.Name)));
    }

    /// <summary>
    /// Maps every value of the enum T to first plus the value's integer, named through
    /// RewiredActions.Name. With first = F, a value whose integer is 2 gets id F + 2. Gaps in T's
    /// values carry straight into gaps in the ids.
    /// </summary>
    private static IEnumerable<KeyValuePair<int, string>> Names<T>(string kind, int first) where T : System.Enum
    {
        return System.Enum.GetValues(typeof(T)).Cast<T>().Select(v => new KeyValuePair<int, string>(first + System.Convert.ToInt32(v), RewiredActions.Name(kind, v)));
    }

    /// <summary>
    /// The custom controllers by tag, with the elements that drive an action of another name.
    /// </summary>
    private static readonly Dictionary<string, Dictionary<string, string>> CustomControllers = new Dictionary<string, Dictionary<string, string>>
    {
        { "OnGUI", new Dictionary<string, string>() },
        { "FalseEvents", new Dictionary<string, string>() },
        { "Net", new Dictionary<string, string>() },
        {
            "Babel", new Dictionary<string, string>
            {
                { "Wheel", "Steer" }, { "Claxon", "Horn" }, { "HandBrake", "HandbrakeParking" }, { "PositionLights", "SideLight" }, { "BeamLights", "DippedBeam" },
                { "FullBeamLights", "FullBeam" }, { "FrontFogLights", "FrontFog" }, { "BackFogLights", "RearFog" }, { "Wiper1", "Wipers" }, { "Wiper2", "Wipers" },
                { "SnowplowRotaryLights", "RotaryLights" }, { "Left Stick X", "Swing" }, { "Left Stick Y", "Stick" }, { "Right Stick X", "Bucket" }, { "Right Stick Y", "Boom" },
                { "Left Small Stick X", "Stabilizers" }, { "Right Small Stick X", "Stabilizers" }, { "WorkLights", "FrontWorkLight" },
                { "SideshiftMQLeft", "SideshiftLeft" }, { "SideshiftMQRight", "SideshiftRight" }
            }
        },
        {
            "BabelLogSim", new Dictionary<string, string>
            {
                { "Wheel", "Steer" }, { "Claxon", "Horn" }, { "Handbrake", "HandbrakeParking" }, { "FrontWorkLights", "FrontWorkLight" }, { "BackWorkLights", "BackWorkLight" }
            }
        },
        {
            "BabelLift", new Dictionary<string, string>
            {
                { "Wheel", "Steer" }, { "Claxon", "Horn" }, { "WaBrake", "HandbrakeParking" }, { "PositionLights", "SideLight" }, { "BeamLights", "DippedBeam" },
                { "FullBeamLights", "FullBeam" }, { "AutomaticModeUp", "Drive" }, { "AutomaticModeDown", "Reverse" }, { "GearN", "Neutral" }
            }
        }
    };

    /// <summary>
    /// Creates a new InputManagerData on every call; nothing is kept between builds.
    /// </summary>
    public Object Build()
    {
        var data = ScriptableObject.CreateInstance<InputManagerData>();
        data.players.Add(PlayerName);
        for (int i = 0; i < Actions.Length; i++)
        {
            // An action's id is its index, so FullBeam, the eleventh name, gets id 10. The array
            // must keep its order for these ids to stay stable.
            data.actions.Add(new InputAction { id = i, name = Actions[i] });
        }
        // These three sources bring explicit ids. Nothing filters repeats, so each pair becomes
        // its own action exactly as given.
        foreach (var action in NumberedActions.Concat(EnvironmentActions()).Concat(CockpitActions()))
        {
            data.actions.Add(new InputAction { id = action.Key, name = action.Value });
        }
        foreach (var action in ScriptActions)
        {
            // Script actions are added after all the others; "Continue" takes id 400.
            data.actions.Add(new InputAction { id = action.Key, name = action.Value });
        }
        foreach (var controller in CustomControllers)
        {
            // Each tag becomes a definition whose elements dictionary sends hardware elements to
            // actions of another name; for example, Babel's "Wheel" drives "Steer". OnGUI,
            // FalseEvents and Net have empty dictionaries and rename nothing.
            data.customControllers.Add(new CustomControllerDefinition { tag = controller.Key, elements = controller.Value });
        }
        // One keyboard layout is added per name of the KeyboarMode enum, in the enum's order, so
        // adding a mode adds a layout.
        foreach (var layout in System.Enum.GetNames(typeof(TellaDor.Services.KeyboarMode)))
        {
            // Only the layout named Driving starts enabled; every other mode's layout is built
            // disabled.
            data.controllerMaps.Add(new ControllerMapDefinition { controllerType = ControllerType.Keyboard, categoryName = "Default", layoutName = layout, enabled = layout == nameof(TellaDor.Services.KeyboarMode.Driving) });
        }
        // The instructor's keys sit in their own PI category and start enabled alongside whichever
        // Default keyboard layout is on.
        data.controllerMaps.Add(new ControllerMapDefinition { controllerType = ControllerType.Keyboard, categoryName = "PI", layoutName = "Default", enabled = true });
        // The single mouse map, in the Default category and layout, starts enabled.
        data.controllerMaps.Add(new ControllerMapDefinition { controllerType = ControllerType.Mouse, categoryName = "Default", layoutName = "Default", enabled = true });
        return data;
    }
}
