using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using TellaDor.PlayMaker;
using TellaDor.PlayMaker.Actions;
using UnityEngine;

/// <summary>
/// The instructor's side of the exercise in the single-run loopback: F2 turns the monitor from the
/// student's in-game screen to the instructor screen and back, and the instructor's traffic
/// intensity actions set the traffic all the exercise long.
/// </summary>
public static class InstructorFsm
{
    public const KeyCode StationKey = KeyCode.F2;

    public static void AddTo(GameObject exercise)
    {
        var instructor = new FsmEvent("INSTRUCTOR");
        var student = new FsmEvent("STUDENT");
        Add(exercise, "InstructorStationFSM", new Fsm("InstructorStation",
            new FsmState("Student", new GetKeyDown { key = StationKey, sendEvent = instructor }).To(instructor.Name, "Instructor"),
            new FsmState("Instructor", Screen("InstructorScreen"), new GetKeyDown { key = StationKey, sendEvent = student }).To(student.Name, "BackToStudent"),
            new FsmState("BackToStudent", Screen("InGameScreen"), new GetKeyDown { key = StationKey, sendEvent = instructor }).To(instructor.Name, "Instructor")));
        Add(exercise, "PIEventsFSM", new Fsm("PIEvents", new FsmState("Listen",
            Traffic(RewiredActions.TrafficNone, 0f), Traffic(RewiredActions.TrafficLow, 0.33f),
            Traffic(RewiredActions.TrafficModerate, 0.66f), Traffic(RewiredActions.TrafficHigh, 1f))));
    }

    private static void Add(GameObject exercise, string name, Fsm fsm)
    {
        var child = new GameObject(name);
        child.transform.SetParent(exercise.transform, false);
        child.AddComponent<PlayMakerFSM>().Fsm = fsm;
        child.AddComponent<FsmInjector>();
    }

    private static GUIServiceChangeScreenAction Screen(string name)
    {
        return new GUIServiceChangeScreenAction { ScreenNameID = name, ScreenData = new FsmObject() };
    }

    private static SetTrafficIntensityAction Traffic(int actionId, float intensity)
    {
        return new SetTrafficIntensityAction { ActionId = actionId, Intensity = intensity };
    }
}
