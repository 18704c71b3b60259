using HutongGames.PlayMaker;
using TellaDor.Services;
using Zenject;

namespace TellaDor.PlayMaker.Actions
{
    /// <summary>
    /// While the state is active, answers the instructor's input action (a PI event pressing it on
    /// the Net controller).
    /// </summary>
    public abstract class PIEventAction : FsmStateAction
    {
        public int ActionId;

        [Inject] private IInputService _inputService;

        public override void OnEnter()
        {
            _inputService.SubscribeButtonPressed(OnPressed, ActionId);
        }

        public override void OnExit()
        {
            _inputService.UnsubscribeButtonPressed(OnPressed, ActionId);
        }

        protected abstract void OnPressed(InputEventData eventData);
    }
}
