/*
 * Keeps the state active until the exercise ends by one of two routes. Completion reported by the
 * time manager or the training manager scene service sends TimeEndEvent. The escape input action
 * or the session-closing signal sends EscapeEndEvent. All four handlers are attached on entry and
 * detached on exit, so none of them can fire after the state is left.
 */
using HutongGames.PlayMaker;
using TellaDor.Services;
using TellaDor.Services.TrainingManager;
using UnityEngine;
using Zenject;

namespace TellaDor.PlayMaker.Actions
{
    public class WaitForFSMToEndAction : FsmStateAction
    {
        [UIHint(UIHint.FsmEvent)]
        public FsmEvent TimeEndEvent, EscapeEndEvent;

        /// <summary>
        /// Same value as the constant in WaitForEscapePressedAction.
        /// </summary>
        public const int EscapeInputAction = 101;

        [Inject] IInputService _inputService;
        [Inject] ITrainingManagerSceneService _tmService;
        [Inject] SMKTimeManager _smkTimeManager;
        [Inject]
        readonly SimClosingNetSessionSignal simClosingSingal;

        public WaitForFSMToEndAction(){
        }

        public WaitForFSMToEndAction(SimClosingNetSessionSignal simClosingSingal)
        {
            this.simClosingSingal = simClosingSingal;
        }


        public override void OnEnter()
        {
            base.OnEnter();
            _inputService.SubscribeButtonPressed(OnEscapePressed, EscapeInputAction);
            _smkTimeManager.OnExerciseCompleted += OnTimeUp;
            _tmService.OnExerciseEnded += OnTimeUp;
            simClosingSingal.Listen(OnSimClosing);
        }

        public override void OnExit()
        {
            base.OnExit();
            _inputService.UnsubscribeButtonPressed(OnEscapePressed, EscapeInputAction);
            simClosingSingal.Unlisten(OnSimClosing);
            _smkTimeManager.OnExerciseCompleted -= OnTimeUp;
            _tmService.OnExerciseEnded -= OnTimeUp;
        }

        /// <summary>
        /// Both time sources share this handler, so whichever reports first decides the transition.
        /// </summary>
        void OnTimeUp()
        {
            Fsm.Event(TimeEndEvent);
            Finish();
        }

        void OnEscapePressed(InputEventData eventData)
        {
            // The escape subscription is dropped at once, so further presses before the state
            // changes do not send the event again.
            _inputService.UnsubscribeButtonPressed(OnEscapePressed, EscapeInputAction);
            Fsm.Event(EscapeEndEvent);
            Finish();
        }

        void OnSimClosing()
        {
            Fsm.Event(EscapeEndEvent);
            Finish();
        }
    }
}
