/*
 * Row widget for one networked simulator session. ApplyData or RefreshData stores a
 * SimulatorNetSession and fills the serial number, address, student name and a status label. The
 * connect button is enabled only while the session's status string equals
 * SimulatorStatus.Simulation. Connecting writes Remote_IP and Remote_Serial_Number to the context,
 * points the network service at the session's address and port, and sends fsmEvent to the
 * simulator FSM. The replay button writes the same two values and sends Replay.
 */
using System;
using TellaDor.Services;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Zenject;

namespace TellaDor.HUD
{
    public class HFsmPISessionButton : HWidget
    {
        public string fsmEvent;

        [Inject]
        private ProductFsmFactory playmakerFSMGameObject;
        [Inject]
        private INetworkService networkService;
        [Inject]
        private IContextService _contextService;

        protected PlayMakerFSM simFSM;

        public Text stateText;
        public Text serialNumberText;
        public Text ipText;
        public Text userNameText;

        public Button conectButton;
        public Button loadReplayButton;

        public Image activeStatusImage;
        public Image deactiveStatusImage;
        public Image backgroundImage;

        [SerializeField]
        protected ButtonDescriptionInfo buttonDescriptionData;
        public SimulatorNetSession SimulatorNetSession { get; private set; }        

        /// <summary>
        /// Zenject calls this after the [Inject] fields are filled, so the factory is available
        /// here.
        /// </summary>
        [Inject]
        protected void Initialize()
        {
            GameObject simGo = playmakerFSMGameObject.CreateSimulatorFsm();
            simFSM = simGo.GetComponent<PlayMakerFSM>();
        }

        private void Start()
        {
            conectButton.onClick.AddListener(ConectToPI);
            loadReplayButton.onClick.AddListener(LoadReplay);
            // LoadTextFields dereferences SimulatorNetSession, so ApplyData must have been called
            // with a session before Start.
            LoadTextFields();        
        }

        private void LoadTextFields()
        {
            serialNumberText.text = SimulatorNetSession.SerialNumber;
            ipText.text = SimulatorNetSession.Address;
            userNameText.text = SimulatorNetSession.Student.Name;

            // Status is a string compared with the enum member's name. An exact match shows the
            // active image and enables connecting; any other status shows the inactive image and
            // disables connecting.
            if (SimulatorNetSession.Status.Equals(SimulatorStatus.Simulation.ToString()))
            {
                stateText.text = _localization.Get("Locution_0830");
                activeStatusImage.gameObject.SetActive(true);
                deactiveStatusImage.gameObject.SetActive(false);
                conectButton.interactable = true;
            }
            else
            {
                stateText.text = _localization.Get("Locution_0836");
                activeStatusImage.gameObject.SetActive(false);
                deactiveStatusImage.gameObject.SetActive(true);
                conectButton.interactable = false;
            }

            if ((SimulatorNetSession.RowIndex % 2) == 0)
            {
                backgroundImage.color = HUDDefaultConstants.BackgroundColorRow;
            }
            else
            {
                backgroundImage.color = Color.white;
            }
        }

        private void ConectToPI()
        {
            // Both context values are written before the event is sent, so they are in place when
            // it fires. HFsmPIReplays later reads Remote_IP when downloading a replay.
            _contextService.SetVariableValue<string>("Remote_IP", SimulatorNetSession.Address);
            _contextService.SetVariableValue<string>("Remote_Serial_Number", SimulatorNetSession.SerialNumber);

            networkService.SetSimulationAddress(SimulatorNetSession.Address, SimulatorNetSession.Port);

            if (ObjectUtil.IsNotNull(simFSM)) { simFSM.SendEvent(fsmEvent); }        
        }

        private void LoadReplay()
        {
            _contextService.SetVariableValue<string>("Remote_IP", SimulatorNetSession.Address);
            _contextService.SetVariableValue<string>("Remote_Serial_Number", SimulatorNetSession.SerialNumber);

            // Asks the factory for a simulator FSM object on each press instead of using the
            // cached simFSM.
            GameObject simGo = playmakerFSMGameObject.CreateSimulatorFsm();               

            PlayMakerFSM playMakerFSM = simGo.GetComponent<PlayMakerFSM>();

            playMakerFSM.SendEvent("Replay");
        }

        public override void ApplyData(object data)
        {
            SimulatorNetSession = (SimulatorNetSession)data;

            if (SimulatorNetSession == null)
            {
                return;
            }

            // Replaces the serialized description with a fresh default instance every time valid
            // data is applied.
            buttonDescriptionData = new ButtonDescriptionInfo();
            LoadTextFields();
        }

        public override void RefreshData(object data)
        {
            if (!(data is SimulatorNetSession))
            {
                return;
            }

            SimulatorNetSession = (SimulatorNetSession)data;

            LoadTextFields();
        }
    }
}
