/*
 * Button that sends a configured PlayMaker event name when clicked. On injection it first runs the
 * SetValues hook, then gets the simulator and login FSM objects from the factory. A click calls
 * SendData and then sends the event on every PlayMakerFSM of the simulator object, and also sends
 * it to the login FSM unless isGlobalEvent is set.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Zenject;

namespace TellaDor.HUD
{
    public class HFsmEventButton : HButton
    {
        public bool isGlobalEvent;
        public string fsmEvent;

        [Inject]
        private ProductFsmFactory playmakerFSMGameObject;

        protected PlayMakerFSM[] simFSM;
        protected PlayMakerFSM loginFSM;

        /// <summary>
        /// Zenject runs [Inject] methods after field injection, so the factory field is already set
        /// here. An override that skips the base call leaves simFSM and loginFSM null, and clicks
        /// then send nothing.
        /// </summary>
        [Inject]
        public virtual void Initialize()
        {
            SetValues();

            GameObject simGo = playmakerFSMGameObject.CreateSimulatorFsm();         
            simFSM = simGo.GetComponents<PlayMakerFSM>();
            GameObject loginGO = playmakerFSMGameObject.CreateLoginFsm();
            loginFSM = loginGO.GetComponent<PlayMakerFSM>();
        }

        public override void ProcessOnClick()
        {
            if (ObjectUtil.IsNotNull(simFSM)){
                foreach (PlayMakerFSM fsm in simFSM)                {
                    SendData(fsm);
                    fsm.SendEvent(fsmEvent);
                }
            }

            // Setting isGlobalEvent to true limits the event to the simulator FSMs.
            if (ObjectUtil.IsNotNull(loginFSM) && !isGlobalEvent)
            {
                loginFSM.SendEvent(fsmEvent);
            }
        }

        public override void ProcessOnSelect()
        {
        }

        protected virtual void SendData(PlayMakerFSM playMakerFsm)
        {
        }

        protected virtual void SetValues()
        {
        }

        public override void ApplyData(object data)
        {
        }

        public override void RefreshData(object data)
        {
        }
    }
}
