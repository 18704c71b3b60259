/*
 * Row widget for one recorded session in a replay list. ApplyData or RefreshData stores a
 * SessionInfo and fills the date, hour, student, scenario and vehicle labels; scenario and vehicle
 * codes are turned into localized titles through the simulator parameter database. Pressing the
 * load button downloads the session's replay and telemetry from the address in Remote_IP. It then
 * writes both local paths into the context and sends Connect to a simulator FSM.
 */
using TellaDor.Configuration;
using TellaDor.Services;
using TellaDor.Services.HttpServices;
using TellaDor.Services.RemoteFile;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace TellaDor.HUD
{
    public class HFsmPIReplays : HWidget
    {
        public string fsmEvent;

        public Text dateText;
        public Text hourText;
        public Text studentNameText;
        public Text sceneText;
        public Text vehicleText;
        public Button loadReplayButton;
        public SessionInfo _SessionInfo { get; private set; }
        public Image backgroundImage;
        private ProductFsmFactory _playmakerFSMGameObject;
        private IRemoteFileService _remoteFileService;
        private IContextService _contextService;
        private IConfiguration _configuration;
        private ParamDB _paramDB;
        protected PlayMakerFSM simFSM;

        /// <summary>
        /// Keeps the services and takes OriginalSimParametersDB, which LoadFields needs for its
        /// title lookups.
        /// </summary>
        [Inject]
        private void Initialize(IRemoteFileService remoteFileService, IContextService contextService, ProductFsmFactory playmakerFSMGameObject, IConfiguration configuration)
        {
            _playmakerFSMGameObject = playmakerFSMGameObject;
            _remoteFileService = remoteFileService;
            _contextService = contextService;
            _configuration = configuration;

            GameObject simGo = _playmakerFSMGameObject.CreateSimulatorFsm();
            simFSM = simGo.GetComponent<PlayMakerFSM>();
            _paramDB = _configuration.OriginalSimParametersDB;
        }

        /// <summary>
        /// LoadFields reads _SessionInfo, so session data must already have been applied before
        /// Start runs.
        /// </summary>
        private void Start()
        {
            loadReplayButton.onClick.AddListener(LoadReplay);
            LoadFields();
        }

        private void LoadFields()
        {
            dateText.text = _SessionInfo.Date;
            hourText.text = _SessionInfo.Hour;
            studentNameText.text = _SessionInfo.StudentName;

            string scenery = string.Empty;
            string vehicle = string.Empty;

            // A hyphen marks a missing scenario and skips the lookup. Otherwise First takes the
            // title of the SCENARIO entry whose Value equals the stored code, and it throws
            // InvalidOperationException when no entry matches. The vehicle lookup below follows
            // the same rule with VEHICLE_TYPE.
            if (!_SessionInfo.Scenery.Equals("-"))
            {
                scenery = _paramDB.GetParamByID("SCENARIO").Values.First(x => x.Value.Equals(_SessionInfo.Scenery)).Title;
            }

            if (!_SessionInfo.Vehicle.Equals("-"))
            {
                vehicle = _paramDB.GetParamByID("VEHICLE_TYPE").Values.First(x => x.Value.Equals(_SessionInfo.Vehicle)).Title;
            }

            sceneText.text = _localization.Get(scenery);
            vehicleText.text = _localization.Get(vehicle);

            // Even indices get the row colour and odd ones get white. For example, rows 0, 2 and 4
            // are tinted while 1 and 3 are white. A negative odd index gives -1 and is also white.
            if((_SessionInfo.RowIndex % 2) == 0)
            {
                backgroundImage.color = HUDDefaultConstants.BackgroundColorRow;            
            }
            else
            {
                backgroundImage.color = Color.white;
            }
        }

        private void LoadReplay()
        {
            // HFsmPISessionButton stores the session address under Remote_IP. The returned paths
            // are written to ReplayFilePath and TelemetryFilePath before Connect is sent.
            RemoteFileDownloadPaths sessionPaths = _remoteFileService.DownloadRemoteReplay(_contextService.GetVariableValue<string>("Remote_IP"), _SessionInfo.SessionId);

            _contextService.SetVariableValue<string>("ReplayFilePath", sessionPaths.ReplayPath);
            _contextService.SetVariableValue<string>("TelemetryFilePath", sessionPaths.TelemetryPath);
            GameObject simGo = _playmakerFSMGameObject.CreateSimulatorFsm();                
            PlayMakerFSM playMakerFSM = simGo.GetComponent<PlayMakerFSM>();
            playMakerFSM.SendEvent("Connect");
        }

        public override void ApplyData(object data)
        {
            // This is a hard cast. Null is accepted and returns early, but any other
            // non-SessionInfo object throws InvalidCastException; RefreshData instead ignores such
            // input.
            _SessionInfo = (SessionInfo) data;

            if (_SessionInfo == null)
            {
                return;
            }

            LoadFields();
        }

        public override void RefreshData(object data)
        {
            if (!(data is SessionInfo))
            {
                return;
            }

            _SessionInfo = (SessionInfo) data;

            LoadFields();
        }
    }
}
