// Stand-in for PlayMaker: the Get Key Down action, sending an event when a key goes down.
using System;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [Serializable]
    public class GetKeyDown : FsmStateAction
    {
        public KeyCode key;

        public FsmEvent sendEvent;

        public override void OnUpdate()
        {
            if (Input.GetKeyDown(key))
            {
                Fsm.Event(sendEvent);
            }
        }
    }
}
