using System.Collections.Generic;
using System.Linq;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using TellaDor.PlayMaker;
using TellaDor.PlayMaker.Actions;
using TellaDor.Services.AWSCamera;
using TellaDor.Services.EnvironmentService;
using TellaDor.SimulatorModes;
using UnityEngine;
using Zenject;

/// <summary>
/// The instructor's side of the exercise in the single-run loopback: F2 shows the instructor screen
/// on its monitor beside the student's in-game screen, and the in-game screen again at the next
/// press (the instructor's station opens on the instructor screen), and the instructor's traffic
/// intensity, environment and user behaviour actions, and where the traffic is simulated the obstacle
/// distance and traffic event actions, change the simulator all the exercise long.
/// </summary>
public static class InstructorFsm
{
    public const KeyCode StationKey = KeyCode.F2;

    public static void AddTo(GameObject exercise)
    {
        var instructor = new FsmEvent("INSTRUCTOR");
        var student = new FsmEvent("STUDENT");
        Add(exercise, "InstructorStationFSM", new Fsm("InstructorStation",
            IsStation()
                ? new FsmState("Station", new GetKeyDown { key = StationKey, sendEvent = student }).To(student.Name, "BackToStudent")
                : new FsmState("Student", new GetKeyDown { key = StationKey, sendEvent = instructor }).To(instructor.Name, "Instructor"),
            new FsmState("Instructor", Screen("InstructorScreen"), new GetKeyDown { key = StationKey, sendEvent = student }).To(student.Name, "BackToStudent"),
            new FsmState("BackToStudent", Screen("InGameScreen"), new GetKeyDown { key = StationKey, sendEvent = instructor }).To(instructor.Name, "Instructor")));
        var actions = new List<FsmStateAction>
        {
            Traffic(RewiredActions.TrafficNone, 0f), Traffic(RewiredActions.TrafficLow, 0.33f),
            Traffic(RewiredActions.TrafficModerate, 0.66f), Traffic(RewiredActions.TrafficHigh, 1f)
        };
        if (ProjectContext.Instance.Container.Resolve<ISimulatorModes>().IsSimulationMode())
        {
            // The obstacle distance starts where the panel does, at Difficult.
            var distance = new FsmFloat { Name = "ObstacleDistance", Value = RewiredActions.ObstacleDistances[1].Metres };
            actions.AddRange(RewiredActions.ObstacleDistances.Select((d, i) => new SetObstacleDistanceAction { ActionId = RewiredActions.ObstacleDistance + i, Distance = d.Metres, ObstacleDistance = distance }));
            actions.AddRange(Values<TrafficEventAction.Kind>().Select(e => new TrafficEventAction { ActionId = RewiredActions.Of(e), Event = e, Distance = distance }));
        }
        actions.AddRange(Values<EnvironmentParams.TWeather>().Select(w => new ChangeEnvironmentAction { ActionId = RewiredActions.Of(w), Weather = w }));
        actions.AddRange(Values<EnvironmentParams.TDaytime>().Select(d => new ChangeEnvironmentAction { ActionId = RewiredActions.Of(d), Daytime = d }));
        actions.AddRange(Values<EnvironmentParams.TIntensity>().Select(i => new ChangeEnvironmentAction { ActionId = RewiredActions.Of(i), Intensity = i }));
        actions.AddRange(Values<BreathalyzerLevel>().Select(b => new SetUserBehaviorAction { ActionId = RewiredActions.Of(b), Breathalyzer = b }));
        actions.AddRange(Values<TirednessLevel>().Select(t => new SetUserBehaviorAction { ActionId = RewiredActions.Of(t), Tiredness = t }));
        Add(exercise, "PIEventsFSM", new Fsm("PIEvents", new FsmState("Listen", actions.ToArray())));
    }

    /// <summary>
    /// The screen the exercise opens on: the instructor's on the instructor's station, else the
    /// student's.
    /// </summary>
    public static string ExerciseScreen()
    {
        return IsStation() ? "InstructorScreen" : "InGameScreen";
    }

    public static bool IsStation()
    {
        return ProjectContext.Instance.Container.Resolve<ISimulatorModes>().IsInstructorMode();
    }

    private static void Add(GameObject exercise, string name, Fsm fsm)
    {
        var child = new GameObject(name);
        child.transform.SetParent(exercise.transform, false);
        child.AddComponent<PlayMakerFSM>().Fsm = fsm;
        child.AddComponent<FsmInjector>();
    }

    private static IEnumerable<T> Values<T>()
    {
        return System.Enum.GetValues(typeof(T)).Cast<T>();
    }

    public static GUIServiceChangeScreenAction Screen(string name)
    {
        return new GUIServiceChangeScreenAction { ScreenNameID = name, ScreenData = new FsmObject() };
    }

    private static SetTrafficIntensityAction Traffic(int actionId, float intensity)
    {
        return new SetTrafficIntensityAction { ActionId = actionId, Intensity = intensity };
    }
}
