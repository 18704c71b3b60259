/*
 * Waits for the exit GUI signal, then sends ButtonEvent and finishes. The listener is attached on
 * entry and removed on exit. The constructor that takes a signal sets the readonly field directly,
 * while the parameterless constructor leaves it to field injection.
 */
using HutongGames.PlayMaker;
using TellaDor.Services;
using UnityEngine;
using Zenject;

namespace TellaDor.PlayMaker.Actions
{
    public class WaitForExitButtonAction : FsmStateAction
    {
        [UIHint(UIHint.FsmEvent)]
        public FsmEvent ButtonEvent;
        [Inject]
        readonly ExitGUIControlSignal _exitGUIControlSignal;

        public WaitForExitButtonAction()
        {
        }

        public WaitForExitButtonAction(ExitGUIControlSignal exitGUIControlSignal)
        {
            _exitGUIControlSignal = exitGUIControlSignal;
        }

        public override void OnEnter()
        {
            base.OnEnter();
            _exitGUIControlSignal.Listen(OnReplayClosing);
        }

        public override void OnExit()
        {
            base.OnExit();
            _exitGUIControlSignal.Unlisten(OnReplayClosing);
        }

        void OnReplayClosing()
        {
            Fsm.Event(ButtonEvent);
            Finish();
        }
    }
}
