/*
 * Plays a camera stream through the descriptor's PlayVlc player during simulation, and opens a
 * configured web URL from a browser button. Simulation enter and exit events from the orchestrator
 * set onSimulation and start or stop the stream. While a simulation runs, the off button toggles
 * the stream by hand. buttonOn mirrors the button's visual state, and the FoscamPlaying setter
 * flips it whenever the two disagree, so starting or stopping the stream keeps the on-button image
 * in step.
 */
using System;
using TellaDor.Configuration;
using TellaDor.Services;
using TellaDor.SimulatorModes;

namespace TellaDor.HUD
{
    public class HCOM_PI_CamStreamingAndBrowser : AbstractHComponent
    {

        private IConfiguration _configuration;
        private IContextService _contextService;
        private bool onSimulation;
        private string url;
        private HDES_PI_CamStreamingAndBrowser _descriptor;
        private GlobalOrchestratorFromList _globalOrchestrator;
        private ISimulatorModes _simMode;
        /// <summary>
        /// Tracks whether foscamButtonOn is enabled; it changes through ChangeStateButton, which
        /// keeps the image and the flag equal.
        /// </summary>
        private bool buttonOn = false;
        private bool foscamPlaying = false;

        public bool FoscamPlaying
        {
            get
            {
                return foscamPlaying;
            }
            set
            {
                foscamPlaying = value;
                // Compares against the new value: setting true while buttonOn is false flips the
                // button on, and setting the current state again does nothing.
                if (buttonOn != FoscamPlaying)
                {
                    ChangeStateButton();
                }
            }
        }
        /// <summary>
        /// Zenject method injection; the orchestrator subscriptions made here are removed in
        /// OnDestroy.
        /// </summary>
        [Zenject.Inject]
        void Initialize(IConfiguration configuration, IContextService contextService, GlobalOrchestratorFromList globalOrchestrator, ISimulatorModes simMode)
        {
            _configuration = configuration;
            _contextService = contextService;
            _globalOrchestrator = globalOrchestrator;
            _simMode = simMode;
            _globalOrchestrator.OnGoToSimulationEvent += OnEnterSimulation;
            _globalOrchestrator.OnBackFromSimulationEvent += OnExitSimulation;
        }

        /// <summary>
        /// BrowserButton is optional and skipped when null, while foscamButtonOff is required.
        /// FoscamPlaying is cleared before buttonOn, so both end false even if the setter flips the
        /// button.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);
            _descriptor = (HDES_PI_CamStreamingAndBrowser)descriptor;
            _descriptor.BrowserButton?.onClick.AddListener(OpenBrowser);
            _descriptor.foscamButtonOff.onClick.AddListener(OnClick);
            FoscamPlaying = false;
            buttonOn = false;
        }

        /// <summary>
        /// Stops a playing stream after opening the URL, so the stream and the browser are not
        /// active together.
        /// </summary>
        void OpenBrowser()
        {
            UnityEngine.Application.OpenURL(_configuration.ProductModel.ProductSocratesURL);
            if (FoscamPlaying)
            {
                StopFoscam();
            }
        }

        void OnClick()
        {
            // Clicks outside a simulation are ignored. The button state is flipped first, and the
            // new state decides whether to load or stop.
            if (!onSimulation)
            {
                return;
            }
            ChangeStateButton();
            if (buttonOn)
            {
                LoadFoscam();
            }
            else
            {
                StopFoscam();
            }
        }

        void ChangeStateButton()
        {
            buttonOn = !buttonOn;
            _descriptor.foscamButtonOn.enabled = buttonOn;
        }

        public override void ShowComponent(object screenData)
        {
        }
        void OnDestroy()
        {
            StopFoscam();
            _descriptor.foscamButtonOff.onClick.RemoveAllListeners();
            if (ObjectUtil.IsNotNull(_globalOrchestrator))
            {
                _globalOrchestrator.OnGoToSimulationEvent -= OnEnterSimulation;
                _globalOrchestrator.OnBackFromSimulationEvent -= OnExitSimulation;
            }
        }
        void LoadFoscam()
        {
            if (FoscamPlaying)
            {
                return;
            }
            if (ObjectUtil.IsNotNull(_configuration) && onSimulation)
            {
                if (ObjectUtil.IsNotNull(_configuration.FoscamConfigurationDB))
                {
                    // Null characters are stripped from the context's serial number before it is
                    // used as the lookup ID.
                    FoscamConfigParam param = _configuration.FoscamConfigurationDB.GetParamByID(_contextService.GetVariableValue<string>("Remote_Serial_Number").Replace("\0", ""));
                    if (ObjectUtil.IsNotNull(param))
                    {
                        url = "rtsp://" + param.User + ":" + param.Password + "@" + param.Ip + ":" + param.Port + "/videoSub";
                    }
                    else
                    {
                        url = null;
                    }
                    if (ObjectUtil.IsNotNull(url))
                    {
                        _descriptor.PlayVlc.PlayFoscam(url);
                        FoscamPlaying = true;
                        return;
                    }
                    // Reached when no entry matches; the message key differs from the
                    // not-in-simulation case below.
                    _descriptor.infoText.text = Localization.Get("Locution_0859");
                    _descriptor.infoGO.SetActive(true);

                }
                else
                {
                    _descriptor.infoText.text = Localization.Get("Locution_0859");
                    _descriptor.infoGO.SetActive(true);
                }
            }
            else
            {
                // Shown when configuration is missing or no simulation is running.
                _descriptor.infoText.text = Localization.Get("Locution_0860");
                _descriptor.infoGO.SetActive(true);
            }
        }

        void StopFoscam()
        {
            if (!FoscamPlaying)
            {
                return;
            }
            // FoscamPlaying is cleared only when the player exists, so without a player the
            // component stays marked as playing.
            if (ObjectUtil.IsNotNull(_descriptor) && ObjectUtil.IsNotNull(_descriptor.PlayVlc))
            {
                _descriptor.PlayVlc.StopFoscam();
                FoscamPlaying = false;
            }
        }
        void OnEnterSimulation()
        {
            // Replay mode ignores simulation entry and leaves onSimulation unchanged, so a replay
            // starts no stream.
            if (_simMode.Mode == Mode.Replay)
            {
                return;
            }
            onSimulation = true;
            LoadFoscam();
        }

        void OnExitSimulation()
        {
            if (_simMode.Mode == Mode.Replay)
            {
                return;
            }
            // With onSimulation cleared, LoadFoscam returns at once if a stream is playing and
            // otherwise shows the Locution_0860 message. The player is then stopped directly,
            // without StopFoscam's playing check, and clearing FoscamPlaying resyncs the button.
            onSimulation = false;
            LoadFoscam();
            _descriptor.PlayVlc.StopFoscam();
            FoscamPlaying = false;
        }
    }
}
