/*
 * Abstract base for head-tracking actions. It receives the head-tracking service by injection and
 * runs ExecuteHeadTrackingOperation when the state is entered.
 */
using HutongGames.PlayMaker;
using TellaDor.Services;
using Zenject;

namespace TellaDor.PlayMaker.Actions
{
    public abstract class HeadTrackingFsmStateAction : FsmStateAction
    {
        [Inject]
        protected IHeadTrackingService HeadTrackingService;

        public abstract void ExecuteHeadTrackingOperation();

        public override void OnEnter()
        {
            base.OnEnter();
            ExecuteHeadTrackingOperation();
        }

    }
}
