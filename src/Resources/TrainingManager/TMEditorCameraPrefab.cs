using HutongGames.PlayMaker;
using TellaDor.PlayMaker;
using TellaDor.Services.AWSCamera;
using UnityEngine;

/// <summary>
/// The Training Manager editor's camera: its FSM starts in the 2D map view and goes between it
/// and the 3D fly view.
/// </summary>
[ResourceAsset("Cameras/TMEditorCamera")]
public class TMEditorCameraPrefab : IResourceBuilder
{
    public Object Build()
    {
        var to3D = new FsmEvent("To3D");
        var to2D = new FsmEvent("To2D");
        var fsm = new Fsm("TMEditorCamera",
            new FsmState("Idle").To("Start", "2D"),
            new FsmState("2D", new Fly2DCameraAction { To3DStateEvent = to3D }).To(to3D.Name, "3D"),
            new FsmState("3D", new Fly3DCameraAction { To2DStateEvent = to2D }).To(to2D.Name, "2D"));
        var gameObject = new GameObject("TMEditorCamera");
        gameObject.AddComponent<SimpleLogicCamera>();
        gameObject.AddComponent<Camera>();
        gameObject.AddComponent<FlyCamera>();
        gameObject.AddComponent<OrthoCamera>();
        gameObject.AddComponent<PlayMakerFSM>().Fsm = fsm;
        gameObject.AddComponent<FsmInjector>();
        return gameObject;
    }
}
