using System.Collections.Generic;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using TellaDor.HUD;
using TellaDor.PlayMaker;
using TellaDor.PlayMaker.Actions;
using TellaDor.Services;
using TellaDor.SimulatorModes;
using UnityEngine;
using Zenject;

/// <summary>
/// The exercise FSM: it waits for the load to complete, times the exercise with the in-game screen
/// (the instructor screen on the instructor's station) shown, beside the lift dashboard screen of
/// a vehicle with a dashboard of its own and the fork mini camera screen of a vehicle whose HUD
/// data names its monitor (on the simulator), until escape, the exit
/// button, an instructor post error or the end of its time (in a Training Manager exercise also
/// until its scripts finish it), then consolidates the result into the context and tells every FSM
/// that the exercise ended (gExerciseEnd), on which the menu comes back.
/// </summary>
[ResourceAsset("ExerciseFSM")]
public class ExerciseFsmPrefab : IResourceBuilder
{
    public Object Build()
    {
        var end = new FsmEvent("END");
        var fsm = new Fsm("Exercise",
            new FsmState("WaitForLoad", new StartExerciseAction { startExerciseEvent = new FsmEvent("START") }).To("START", "Exercise"),
            new FsmState("Exercise", ExerciseActions(end))
                .To(end.Name, "Results").To("gPIError", "Results"),
            new FsmState("Results", new ConsolidateExerciseResultAction { ResultObject = new FsmObject { Name = "ExerciseResult" } }).To(Fsm.FinishedEvent, "End"),
            new FsmState("End", new SendEvent
            {
                eventTarget = new FsmEventTarget { target = FsmEventTarget.EventTarget.BroadcastAll },
                sendEvent = new FsmEvent("gExerciseEnd")
            }));
        var gameObject = new GameObject("ExerciseFSM");
        gameObject.AddComponent<PlayMakerFSM>().Fsm = fsm;
        gameObject.AddComponent<FsmInjector>();
        gameObject.AddComponent<PIError>();
        InstructorFsm.AddTo(gameObject);
        return gameObject;
    }

    private static FsmStateAction[] ExerciseActions(FsmEvent end)
    {
        var actions = new List<FsmStateAction> { new ExerciseTimeAction() };
        var hudData = InstructorFsm.IsStation() ? null : VehicleHudData();
        if (hudData != null && hudData.vehicleDashboard != null)
        {
            actions.Add(InstructorFsm.Screen("LiftDashboard"));
        }
        if (hudData != null && hudData.ForkMiniCameraMonitorIndex >= 0)
        {
            actions.Add(InstructorFsm.Screen("ForkMiniCameraDashboard"));
        }
        actions.Add(InstructorFsm.Screen(InstructorFsm.ExerciseScreen()));
        actions.AddRange(WaitForEnd(end));
        actions.Add(new WaitForExitButtonAction { ButtonEvent = end });
        return actions.ToArray();
    }

    /// <summary>
    /// The HUD data of the exercise's vehicle, null with none.
    /// </summary>
    private static HUDVehicleData VehicleHudData()
    {
        string vehicleType;
        ProjectContext.Instance.Container.Resolve<IContextService>().ModifiedExerciseParameteres.TryGetValue(VehicleService.VehicleTypeParam, out vehicleType);
        var vehicle = ProjectContext.Instance.Container.Resolve<IVehicleDatabaseService>().GetByMenuKey(vehicleType);
        return vehicle == null ? null : vehicle.HudData;
    }

    private static FsmStateAction[] WaitForEnd(FsmEvent end)
    {
        if (ProjectContext.Instance.Container.Resolve<ISimulatorModes>().Mode == Mode.TrainingManager)
        {
            return new FsmStateAction[] { new WaitForFSMToEndAction { TimeEndEvent = end, EscapeEndEvent = end } };
        }
        return new FsmStateAction[] { new WaitForEscapePressedAction { EscapeEndEvent = end }, new WaitForExerciseTimeUpAction { TimeEndEvent = end } };
    }
}
