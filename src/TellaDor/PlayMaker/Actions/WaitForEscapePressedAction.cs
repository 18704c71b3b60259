using HutongGames.PlayMaker;
using TellaDor.Services;
using Zenject;

namespace TellaDor.PlayMaker.Actions
{
    public class WaitForEscapePressedAction : FsmStateAction
    {
        [UIHint(UIHint.FsmEvent)]
        public FsmEvent EscapeEndEvent;

        /// <summary>
        /// Input action id the input service uses for escape; it must match WaitForFSMToEndAction.
        /// </summary>
        public const int EscapeInputAction = 101;

        [Inject] IInputService _inputService;
        [Inject] IContextService contextService;

        public override void OnEnter()
        {
            base.OnEnter();
            _inputService.SubscribeButtonPressed(OnEscapePressed, EscapeInputAction);
        }

        public override void OnExit()
        {
            _inputService.UnsubscribeButtonPressed(OnEscapePressed, EscapeInputAction);
            base.OnExit();
        }

        /// <summary>
        /// Unsubscribes on the first press so the event fires only once. Leaving the state any
        /// other way also removes the subscription.
        /// </summary>
        void OnEscapePressed(InputEventData eventData)
        {
            _inputService.UnsubscribeButtonPressed(OnEscapePressed, EscapeInputAction);
            Fsm.Event(EscapeEndEvent);
            Finish();
        }
    }
}
