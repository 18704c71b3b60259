/*
 * Ties the exercise timer to this state: entering starts the exercise in the time manager and
 * leaving finalizes it. The action never finishes by itself.
 */
using HutongGames.PlayMaker;
using Zenject;

namespace TellaDor.PlayMaker.Actions
{
    public class ExerciseTimeAction : FsmStateAction
    {
        [Inject] private SMKTimeManager _smkTimeManager;
        public override void OnEnter()
        {
            base.OnEnter();
            _smkTimeManager.InitializeExercise();
        }

        public override void OnExit()
        {
            base.OnExit();
            _smkTimeManager.FinalizeExercise();
        }
    }
}
