using HutongGames.PlayMaker;
using UnityEngine;
using Zenject;

namespace TellaDor.PlayMaker
{
    /// <summary>
    /// Injects the actions of the FSM on its GameObject when the container injects the object:
    /// PlayMaker actions are no components, so the container does not reach them by itself.
    /// </summary>
    public class FsmInjector : MonoBehaviour
    {
        [Inject]
        private void InjectActions(DiContainer container)
        {
            foreach (FsmState state in GetComponent<PlayMakerFSM>().Fsm.States)
            {
                foreach (FsmStateAction action in state.Actions)
                {
                    container.Inject(action);
                }
            }
        }
    }
}
