/*
 * Selection button that shows one configuration parameter and cycles through its values with left
 * and right moves. Each chosen value is published on eventHUB and, when the parent component
 * implements ICanStoreParameters, stored there under the parameter key. ApplyData starts at the
 * first value. Clicking runs the parameter's ButtonAction: either closing the application after
 * sending an exit event to a simulator state machine, or asking the training manager to select a
 * file.
 */
using TellaDor.Configuration;
using TellaDor.Services;
using TellaDor.Services.TrainingManager;
using UnityEngine;
using UnityEngine.EventSystems;
using Zenject;

namespace TellaDor.HUD
{
    public class HWID_ConfigurationParameterHSelectionButton : HSelectionButton
    {
        [Inject] protected IContextService _context;

        /// <summary>
        /// Both this and _storeParams are set by the ParentComponent setter.
        /// </summary>
        protected bool _canStoreParams = false;
        protected ICanStoreParameters _storeParams;

        [Inject] private ICoroutineService coroutineService;
        [Inject] private IConfiguration configuration;
        [Inject] private ProductFsmFactory playmakerFSMGameObject;
        [Inject] private ITrainingManagerGlobalService _trainingManagerService;

        [Tooltip("Nombres/ids de los parametros que debe escuchar este componente para activar el metodo de cambio en los datos a mostrar")]
        public string[] ListenParametersIDs;

        /// <summary>
        /// Created by Initialize and used for the exit event sent on action "0".
        /// </summary>
        private PlayMakerFSM simFSM;

        private ConfigurationParam currentParameter;
        private ConfigurationParamValue currentParameterValue;
        /// <summary>
        /// Position within currentParameter.Values; ApplyData resets it to 0 and the arrow methods
        /// move it with wraparound.
        /// </summary>
        private int currentParamIndex;

        private AbstractHComponent _ParentComponent;

        public override AbstractHComponent ParentComponent {
            get {
                return _ParentComponent;
            }
            // Setting the parent also decides whether values are stored; a parent without
            // ICanStoreParameters only produces a log line.
            set {
                _ParentComponent = value;
                _storeParams = value as ICanStoreParameters;
                _canStoreParams = _storeParams != null;

                if (!_canStoreParams) {
                    Debug.Log("HWID_ConfigurationParameterHSelectionButton cannot store parameters. Parent component doesn't implement ICanStoreParameters");
                }
            }
        }

        public ConfigurationParamValue CurrentParameterValue {
            get {
                return currentParameterValue;
            }
        }

        public ConfigurationParam CurrentParameter {
            get {
                return currentParameter;
            }
        }

        /// <summary>
        /// Runs after injection, so playmakerFSMGameObject is already set.
        /// </summary>
        [Inject]
        protected void Initialize() {
            var go = playmakerFSMGameObject.CreateSimulatorFsm();
            simFSM = go.GetComponent<PlayMakerFSM>();
        }

        /// <summary>
        /// Anything that is not a ConfigurationParam is logged and ignored.
        /// </summary>
        public override void ApplyData(object data) {
            var parameter = (data as ConfigurationParam);

            if (parameter == null) {
                Debug.LogError(logTag + "Component " + "HWID_ConfigurationParameterHSelectionButton" + " doesn't support data type [" + data.GetType() + "]");
                return;
            }

            currentParamIndex = 0;
            SetValues(parameter);
        }

        /// <summary>
        /// Republishes the parameter, and then its value only when the parent already holds a
        /// stored value for this key.
        /// </summary>
        public override void ProcessOnSelect() {
            eventHUB.Publish(currentParameter);

            // If the stored value differs from the displayed one, the value published is marked
            // "-1" for that publish only; the shared ConfigurationParamValue object is then restored.
            if (_storeParams != null && _storeParams.GetParameter(currentParameter.key) != null) {
                if (currentParameter.Values != null && currentParameter.Values.Length > 0) {
                    if (_storeParams.GetParameter(currentParameter.key).Equals(currentParameterValue.Value)) {
                        eventHUB.Publish(currentParameterValue);
                }
                else {
                        var displayedValue = currentParameterValue.Value;
                        currentParameterValue.Value = "-1";
                        eventHUB.Publish(currentParameterValue);
                        currentParameterValue.Value = displayedValue;
                    }
                }
            }
        }

        /// <summary>
        /// Empty or unrecognised actions do nothing.
        /// </summary>
        public override void ProcessOnClick() {
            if (currentParameter.ButtonAction == null || currentParameter.ButtonAction.Equals(string.Empty)) {
            return;
        }

            switch (currentParameter.ButtonAction) {
                case "0":
                    if (ObjectUtil.IsNotNull(simFSM)) {
                        simFSM.SendEvent("Exit");
                    }

                    AppQuit.CloseApp(coroutineService, AppQuit.AppRoot(), currentParameter.Path, currentParameter.Argument);
                break;
                case "2":
                    _trainingManagerService.SelectTMFile();
                break;
            }
        }

        /// <summary>
        /// Publishes the parameter before its value, so listeners see the parameter first; with no
        /// values, only the title is set.
        /// </summary>
        protected void SetValues(ConfigurationParam td) {
            currentParameter = td;
            eventHUB.Publish(currentParameter);
            
            ButtonTitle.text = _localization.Get(currentParameter.Title);
            // The object name follows the localized title.
            gameObject.name = "Param_" + ButtonTitle.text;

            if (currentParameter.Values != null && currentParameter.Values.Length > 0) {
                currentParameterValue = td.Values[currentParamIndex];
                SetCurrentParamValue(currentParameterValue);
            }
        }

        /// <summary>
        /// A null value, as returned for an empty Values array, changes nothing;
        /// currentParameterValue is updated here only when a store exists.
        /// </summary>
        private void SetCurrentParamValue(ConfigurationParamValue currentTP) {
            if (currentTP != null) {
                SelectionValueLabel.text = "< " + _localization.Get(currentTP.ShowValueAs) + " >";

                if (_storeParams != null) {
                    _storeParams.StoreParameter(currentParameter.key, currentTP.Value);
                    currentParameterValue = currentTP;
                }

                eventHUB.Publish(currentTP);
            }
        }

        /// <summary>
        /// Up and down moves are ignored.
        /// </summary>
        public override void OnMove(AxisEventData eventData) {
            switch (eventData.moveDir) {
                case MoveDirection.Right:
                    RightArrowClick();
                break;

                case MoveDirection.Left:
                    LeftArrowClick();
                break;
            }
        }

        /// <summary>
        /// Cycles forward with wraparound. A null Values array returns null, like the guarded
        /// checks elsewhere.
        /// </summary>
        private ConfigurationParamValue NextTeachingPlan() {
            if (currentParameter.Values == null || currentParameter.Values.Length == 0) {
                return null;
            }

            int nextParamIndex = (currentParamIndex + 1) % currentParameter.Values.Length;
            currentParamIndex = nextParamIndex;
            return currentParameter.Values[nextParamIndex];
        }

        private ConfigurationParamValue PreviousTeachingPlan() {
            if (currentParameter.Values == null || currentParameter.Values.Length == 0) {
                return null;
            }

            // Adding the length keeps the left operand non-negative, because C# % keeps the
            // dividend's sign: index 0 of 3 values gives (0 - 1 + 3) % 3 = 2.
            int previousParamIndex = (currentParamIndex - 1 + currentParameter.Values.Length) % currentParameter.Values.Length;
            currentParamIndex = previousParamIndex;
            return currentParameter.Values[previousParamIndex];
        }

        /// <summary>
        /// Ignored while the component is disabled or its object is inactive.
        /// </summary>
        public virtual void LeftArrowClick() {
            if (!enabled || !HUDTools.GetActive(gameObject)) {
                return;
        }

            SetCurrentParamValue(PreviousTeachingPlan());
        }

        public virtual void RightArrowClick() {
            if (!enabled || !HUDTools.GetActive(gameObject)) {
                return;
            }

            SetCurrentParamValue(NextTeachingPlan());
        }

        /// <summary>
        /// Refresh requests are ignored.
        /// </summary>
        public override void RefreshData(object data) {}

    }
}
