/*
 * Forwards the error GUI signal to the PlayMakerFSM on the same GameObject. Each signal sends the
 * gPIError event, and the listener is removed when the object is destroyed.
 */
using HutongGames.PlayMaker;
using UnityEngine;
using Zenject;

namespace TellaDor.PlayMaker.Actions
{
    public class PIError : MonoBehaviour
    {
        PlayMakerFSM fsm;
        ErrorGUIControlSignal _errorGUIControlSignal;

        const string piError = "gPIError";

        [Inject]
        void Initialize(ErrorGUIControlSignal errorGUIControlSignal)
        {
            _errorGUIControlSignal = errorGUIControlSignal;
            _errorGUIControlSignal.Listen(OnError);
        }
        void Awake()
        {
            fsm = GetComponent<PlayMakerFSM>();
        }

        void OnDestroy()
        {
            _errorGUIControlSignal.Unlisten(OnError);
        }

        /// <summary>
        /// The error text is not used; every error sends the same FSM event.
        /// </summary>
        void OnError(string obj)
        {
            fsm.SendEvent(piError);
        }
    }
}
