/*
 * Sends startExerciseEvent once the orchestrator is ready. If it is ready on entry the event is
 * sent right away; otherwise the event is sent when OnLoadComplete fires. _subscribed records
 * whether the handler was attached, so OnExit only detaches it in that case.
 */
using HutongGames.PlayMaker;
using TellaDor.Services;
using Zenject;

namespace TellaDor.PlayMaker.Actions
{
    public class StartExerciseAction : FsmStateAction
    {

        [Inject] private IOrchestrator _orchestrator;

        bool _subscribed;

        [Tooltip("The event to send when a exercise was started")]
        public FsmEvent startExerciseEvent;


        public override void OnEnter()
        {
            base.OnEnter();
            if (_orchestrator.OrchestratorReady)
            {
                StartExercise();
            }
            else
            {
                _subscribed = true;
                _orchestrator.OnLoadComplete += OnLoadComplete;
            }
        }

        void OnLoadComplete()
        {
            StartExercise();
        }

        private void StartExercise()
        {
            Fsm.Event(startExerciseEvent);
            Finish();
        }

        public override void OnExit()
        {
            base.OnExit();
            // Leaving the state before loading completes removes the handler, so a later
            // OnLoadComplete cannot send the event from a state that is no longer active.
            if (ObjectUtil.IsNotNull(_orchestrator) && _subscribed)
            {
                _orchestrator.OnLoadComplete -= OnLoadComplete;
            }
            _subscribed = false;
        }
    }
}
