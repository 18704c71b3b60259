using HutongGames.PlayMaker;
using Zenject;

namespace TellaDor.PlayMaker.Actions
{
    /// <summary>
    /// Sends TimeEndEvent when the time manager's exercise time is up, while the state is active.
    /// </summary>
    public class WaitForExerciseTimeUpAction : FsmStateAction
    {
        [UIHint(UIHint.FsmEvent)]
        public FsmEvent TimeEndEvent;

        [Inject] private SMKTimeManager _smkTimeManager;

        public override void OnEnter()
        {
            base.OnEnter();
            _smkTimeManager.OnExerciseCompleted += OnTimeUp;
        }

        public override void OnExit()
        {
            base.OnExit();
            _smkTimeManager.OnExerciseCompleted -= OnTimeUp;
        }

        private void OnTimeUp()
        {
            Fsm.Event(TimeEndEvent);
            Finish();
        }
    }
}
