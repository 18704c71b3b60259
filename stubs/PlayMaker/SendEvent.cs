// Stand-in for PlayMaker: the Send Event action, sending an event to its own FSM or broadcasting it to every FSM.
using System;

namespace HutongGames.PlayMaker
{
    [Serializable]
    public class FsmEventTarget
    {
        public enum EventTarget
        {
            Self,
            BroadcastAll
        }

        public EventTarget target;
    }
}

namespace HutongGames.PlayMaker.Actions
{
    [Serializable]
    public class SendEvent : FsmStateAction
    {
        public FsmEventTarget eventTarget = new FsmEventTarget();

        public FsmEvent sendEvent;

        public override void OnEnter()
        {
            if (eventTarget.target == FsmEventTarget.EventTarget.BroadcastAll)
            {
                foreach (PlayMakerFSM fsm in UnityEngine.Object.FindObjectsOfType<PlayMakerFSM>())
                {
                    fsm.Fsm.Event(sendEvent);
                }
            }
            else
            {
                Fsm.Event(sendEvent);
            }
            Finish();
        }
    }
}
