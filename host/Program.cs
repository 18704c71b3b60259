/*
 * Runs the project headless from a command line. The arguments set the mode, the context
 * parameters, the configuration overrides and a table of input actions keyed by frame number. The
 * project context and either a test scene or the menu scene are then loaded, and a FrameStarted
 * handler replays the actions whose key equals Time.frameCount. The loop steps the engine, draws
 * the UI and prints changes of tracked objects until the frame limit or a quit request. Afterwards
 * every scene context and then the project context are disposed, and the engine's exit code is
 * returned.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Rewired;
using TellaDor.Configuration;
using TellaDor.Services;
using TellaDor.Services.Network.Messages;
using TellaDor.Installers;
using TellaDor.SimulatorModes;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Zenject;

/// <summary>
/// The engine's part: loads the project context and the first scene from the project's installers,
/// then runs the frame loop, feeding the input given on the command line at its frame and drawing
/// the UI whenever it changes. With no mode the first scene is the menu.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        Mode? mode = null;
        var parameters = new List<Param>();
        var config = new List<Param>();
        // Maps a frame number to the actions run at the start of that frame, in the order At added
        // them.
        var input = new Dictionary<int, List<Action>>();
        // Frames stepped when no --frames is given.
        int frames = 300;
        bool menu = false, editor = false;
        // Maps a tracked object name to the last place printed for it; the null start value makes
        // the first sighting print.
        var tracked = new Dictionary<string, string>();
        for (int i = 0; i < args.Length; i++)
        {
            switch (args[i])
            {
                case "--frames":
                    frames = int.Parse(args[++i]);
                    break;
                case "--press":
                case "--release":
                    bool pressed = args[i] == "--press";
                    // For example, "--press 10 Jump" sets the button on at frame 10, and it stays
                    // on until a --release. Each option reads its own values by moving i forward.
                    int buttonFrame = int.Parse(args[++i]), button = ActionId(args[++i]);
                    // Locals declared inside the loop body are fresh on every iteration, so each
                    // scheduled lambda keeps its own button and value.
                    At(input, buttonFrame, () => ReInput.controllers.CustomControllers[0].SetButtonValue(button, pressed));
                    break;
                case "--pi":
                    int eventFrame = int.Parse(args[++i]), piAction = ActionId(args[++i]);
                    // The network service is resolved only when the frame comes, because the
                    // project context does not exist until after parsing.
                    At(input, eventFrame, () => ProjectContext.Instance.Container.Resolve<INetworkMessageService>()
                        .ClientSendMessageToServer(NetMessageType.PI_EVENT, new PIEventNetMessage(piAction)));
                    break;
                case "--axis":
                    int axisFrame = int.Parse(args[++i]), axis = ActionId(args[++i]);
                    // Uses the invariant culture so "0.5" reads with a dot; the es-ES culture,
                    // whose separator is a comma, is set only later.
                    float value = float.Parse(args[++i], CultureInfo.InvariantCulture);
                    At(input, axisFrame, () => ReInput.controllers.CustomControllers[0].SetAxisValue(axis, value));
                    break;
                case "--babel":
                    int babelFrame = int.Parse(args[++i]);
                    var signal = Named<BabelSignal>(args[++i], "Babel signal");
                    float signalValue = float.Parse(args[++i], CultureInfo.InvariantCulture);
                    At(input, babelFrame, () => BabelInput.SetValue(signal, signalValue));
                    break;
                case "--click":
                    // Reads the name two places ahead before ++i consumes the frame; the i++ below
                    // then skips the name. For example, "--click 5 Ok".
                    var name = args[i + 2];
                    // Does nothing when there is no current event system at that frame.
                    At(input, int.Parse(args[++i]), () => EventSystem.current?.Click(name));
                    i++;
                    break;
                case "--key":
                    var frame = int.Parse(args[++i]);
                    var key = Named<KeyCode>(args[++i], "key");
                    At(input, frame, () => Input.SetKey(key, true));
                    // The key is held for exactly one frame.
                    At(input, frame + 1, () => Input.SetKey(key, false));
                    break;
                case "--menu":
                    menu = true;
                    break;
                case "--editor":
                    editor = true;
                    break;
                case "--file":
                    SFB.StandaloneFileBrowser.ChosenPath = System.IO.Path.GetFullPath(args[++i]);
                    break;
                case "--point":
                    // "--point frame x y" moves the mouse and then presses the RightMouseButton
                    // action for one frame; At keeps that order within the frame.
                    int pointFrame = int.Parse(args[++i]), point = ActionId("RightMouseButton");
                    var position = new Vector3(float.Parse(args[++i], CultureInfo.InvariantCulture), float.Parse(args[++i], CultureInfo.InvariantCulture), 0f);
                    At(input, pointFrame, () => Input.SetMousePosition(position));
                    At(input, pointFrame, () => ReInput.controllers.CustomControllers[0].SetButtonValue(point, true));
                    At(input, pointFrame + 1, () => ReInput.controllers.CustomControllers[0].SetButtonValue(point, false));
                    break;
                case "--drag":
                case "--left":
                    int dragFrame = int.Parse(args[++i]);
                    var from = new Vector3(float.Parse(args[++i], CultureInfo.InvariantCulture), float.Parse(args[++i], CultureInfo.InvariantCulture), 0f);
                    // At this point three values have been read, so args[i - 3] is the option
                    // itself. --left clicks in place; --drag reads a target. For example, "--drag
                    // 10 0 0 100 50" presses at (0,0) on frame 10, moves to (100,50) on 11 and
                    // releases on 12.
                    var to = args[i - 3] == "--left" ? from : new Vector3(float.Parse(args[++i], CultureInfo.InvariantCulture), float.Parse(args[++i], CultureInfo.InvariantCulture), 0f);
                    At(input, dragFrame, () => Input.SetMousePosition(from));
                    At(input, dragFrame, () => Input.SetMouseButton(0, true));
                    At(input, dragFrame + 1, () => Input.SetMousePosition(to));
                    At(input, dragFrame + 2, () => Input.SetMouseButton(0, false));
                    break;
                case "--vr":
                    UnityEngine.XR.XRDevice.isPresent = true;
                    break;
                case "--headtracker":
                    HeadTracker.HeadTrackerDevice.Connected = true;
                    break;
                case "--finger":
                    Fingerprint.FingerprintReader.Finger = args[++i];
                    break;
                case "--config":
                    config.Add(ToParam(args[++i]));
                    break;
                case "--track":
                    tracked[args[++i]] = null;
                    break;
                case "--type":
                    var text = args[i + 2];
                    At(input, int.Parse(args[++i]), () => Input.SetInputString(text));
                    i++;
                    break;
                default:
                    // "key=value" becomes a context parameter.
                    if (args[i].Contains("="))
                    {
                        parameters.Add(ToParam(args[i]));
                    }
                    else if (args[i].EndsWith(".tm", StringComparison.OrdinalIgnoreCase))
                    {
                        parameters.Add(new Param { key = "TMFilePath", value = System.IO.Path.GetFullPath(args[i]) });
                    }
                    else
                    {
                        // Any other word names a mode, matched case-insensitively; an unknown word
                        // throws ArgumentException.
                        mode = (Mode)Enum.Parse(typeof(Mode), args[i], true);
                    }
                    break;
            }
        }

        // A quit requested during parsing, as by an unknown action or name, ends the run before
        // anything is loaded.
        if (EngineLoop.QuitRequested)
        {
            return EngineLoop.ExitCode;
        }
        // Only a non-Instructor mode without --menu loads the test scene; otherwise the menu
        // loads, in Simulation mode when none was given, and the parameters are not used.
        var scene = mode.HasValue && !menu && mode != Mode.Instructor ? Start(mode.Value, parameters, config, editor) : StartMenu(config, mode ?? Mode.Simulation);

        // Frame numbers given on the command line are compared with Time.frameCount, not with the
        // loop counter below.
        EngineLoop.FrameStarted += () =>
        {
            List<Action> actions;
            if (input.TryGetValue(Time.frameCount, out actions))
            {
                actions.ForEach(action => action());
            }
        };
        for (int frame = 0; frame < frames && !EngineLoop.QuitRequested; frame++)
        {
            EngineLoop.Step();
            UIRenderer.Draw();
            // Runs after drawing, so it reports the state of the frame just finished.
            Track(tracked);
        }
        // The scene created here goes first, then any other scene contexts, and the project
        // context last.
        scene.Dispose();
        foreach (var loaded in UnityEngine.Object.FindObjectsOfType<SceneContext>())
        {
            loaded.Dispose();
        }
        ProjectContext.Instance.Dispose();
        return EngineLoop.ExitCode;
    }

    /// <summary>
    /// Prints where each tracked object is, and whether a lamp is lit, whenever that changes.
    /// </summary>
    private static void Track(Dictionary<string, string> tracked)
    {
        // Iterates over a copy of the keys, because the loop writes into the dictionary.
        foreach (var name in tracked.Keys.ToList())
        {
            var go = GameObject.Find(name);
            var lamp = go == null ? null : go.GetComponent<Light>();
            // The place is the position text, followed by ", lit" or ", dark" when the object has
            // a Light; it is null when the object is not found.
            var place = go == null ? null : go.transform.position + (lamp == null ? "" : lamp.enabled ? ", lit" : ", dark");
            // A missing object stores null, so its place prints again when it reappears.
            if (place != null && place != tracked[name])
            {
                Console.WriteLine(name + " at " + place);
            }
            tracked[name] = place;
        }
    }

    /// <summary>
    /// Loads the project context and the first scene, as the engine does when the program starts;
    /// the configuration overrides are the project context's "overrideParams".
    /// </summary>
    public static SceneContext Start(Mode mode, List<Param> parameters, List<Param> config = null, bool editor = false)
    {
        CreateProjectContext(mode, config, editor);
        // Debug mode skips validation and context variables; the scene installer still receives
        // the parameters.
        if (mode != Mode.Debug)
        {
            var context = ProjectContext.Instance.Container.Resolve<IContextService>();
            // ToDictionary throws ArgumentException when two parameters share a key.
            context.ValidateParameters(parameters.ToDictionary(p => p.key, p => p.value));
            parameters.ForEach(p => context.SetVariableValue(p.key, p.value));
        }
        var sceneInstaller = new GameObject("SceneInstallers").AddComponent<SceneInstaller>();
        sceneInstaller.testParameters = parameters;
        return SceneContext.Create(sceneInstaller);
    }

    /// <summary>
    /// Loads the project context and the menu scene, as the program starts for a user (in the
    /// Simulation mode unless another is given).
    /// </summary>
    public static SceneContext StartMenu(List<Param> config = null, Mode mode = Mode.Simulation)
    {
        CreateProjectContext(mode, config);
        return SceneContext.Create(new GameObject("SceneInstallers").AddComponent<MenuSceneInstaller>());
    }

    /// <summary>
    /// The program runs in the culture of the machines it is made for, whose decimal separator is
    /// the comma.
    /// </summary>
    private static void CreateProjectContext(Mode mode, List<Param> config, bool editor = false)
    {
        // Setting the default thread culture as well makes threads created later use es-ES too.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = new CultureInfo("es-ES");
        var projectObject = new GameObject("ProjectInstallers");
        // Keeps the installers alive across scene loads.
        UnityEngine.Object.DontDestroyOnLoad(projectObject);
        var projectInstaller = projectObject.AddComponent<ProjectInstaller>();
        projectInstaller.mode = mode;
        projectInstaller.editor = editor;
        var overrides = projectObject.AddComponent<OverrideConfigParams>();
        // Writes the private overrideParams field by reflection before ProjectContext.Create reads
        // it; a null config becomes an empty list.
        typeof(OverrideConfigParams).GetField("overrideParams", BindingFlags.NonPublic | BindingFlags.Instance)
            .SetValue(overrides, config ?? new List<Param>());
        ProjectContext.Create(projectInstaller, overrides);
    }

    private static Param ToParam(string pair)
    {
        // Splits at the first '=' only: "a=b=c" gives key "a" and value "b=c". A --config value
        // without '=' throws IndexOutOfRangeException.
        var parts = pair.Split(new[] { '=' }, 2);
        return new Param { key = parts[0], value = parts[1] };
    }

    /// <summary>
    /// An action given by its id or by its name in the Rewired input manager; an unknown name is
    /// logged as an error and quits with code 1.
    /// </summary>
    private static int ActionId(string action)
    {
        int id;
        // A numeric id is returned without checking that the action exists.
        if (int.TryParse(action, out id))
        {
            return id;
        }
        var found = ReInput.mapping.GetAction(action);
        if (found == null)
        {
            Debug.LogError("Unknown input action " + action);
            Application.Quit(1);
            // Returns -1 so parsing goes on; the quit request is checked once parsing ends.
            return -1;
        }
        return found.id;
    }

    /// <summary>
    /// A Babel signal or key given by its name; an unknown one is logged as an error and quits
    /// with code 1.
    /// </summary>
    private static T Named<T>(string name, string kind) where T : struct, Enum
    {
        T value;
        // IsDefined rejects numeric text that TryParse accepts but that matches no named member.
        if (!Enum.TryParse(name, true, out value) || !Enum.IsDefined(typeof(T), value))
        {
            Debug.LogError("Unknown " + kind + " " + name);
            Application.Quit(1);
        }
        // After a failure this returns default(T).
        return value;
    }

    private static void At(Dictionary<int, List<Action>> input, int frame, Action action)
    {
        if (!input.ContainsKey(frame))
        {
            input[frame] = new List<Action>();
        }
        input[frame].Add(action);
    }
}
