/*
 * Drives the edit panel for one node of a free route. It loads the route that the manager reports
 * as under edit, fills the panel's fields, toggles and entity dropdowns from that route and the
 * selected node, and writes each user change back through the injected free-route manager. Speeds
 * are shown in km/h and stored in m/s, so they are multiplied by 3.6 for display and by 0.2777778
 * on entry. Initialize caches the route under edit, which the display, brake-intensity and
 * OnDestroy code read later. The UI-management methods enable or grey out each row from the
 * passive and force-speed toggles, whether the node is interior, and the character type, with
 * later calls overriding earlier ones for the same widget.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using RouteCreator;
using RouteCreator.FreeRoutes;
using TellaDor.Configuration;
using TellaDor.Services;
using TellaDor.Services.TrainingManager;
using TMPro;
using TrainingManagementPanel;
using TrainingManager.Scripting;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Zenject;

namespace TrainingManager
{
    public class FreeRoutePanelController : PanelController, IInitializable
    {
        [Inject] private TrainingManagerEditorFreeRouteManager _frManager;
        [Inject] private FreeRoutesInstaller.FreeRouteSettings _settings;
        [Inject] private TrainingManagerEditorGlobalService tmGlobalService;
        [Inject] private IConfiguration configuration;

        [SerializeField] protected MojoPanelController mojoPanelController;

        [SerializeField] private TextMeshProUGUI panelTitle;
        [SerializeField] private TMP_InputField routeNameInputField;
        [SerializeField] private TMP_Dropdown entitytypeDropdown;
        [SerializeField] private Image typeDropdownArrowImage;
        [SerializeField] private TMP_Dropdown entityDropdown;
        [SerializeField] private Image dropdownArrowImage;
        [SerializeField] private Toggle lightsToggle;
        [SerializeField] private Toggle backwardsToggle;
        [SerializeField] private Toggle forceSpeedToggle;
        [SerializeField] private TMP_InputField forcedSpeedInputField;
        [SerializeField] private TMP_InputField initialSpeedInputField;
        [SerializeField] private TMP_InputField maxSpeedInputField;
        [SerializeField] private TMP_InputField accelerationInputField;
        [SerializeField] private TMP_InputField brakeIntensityInputField;
        [SerializeField] private Toggle loopToggle;
        [SerializeField] private Toggle passiveToggle;
        private bool manyEntities;
        private GameObject currentRepeatPanel;
        
        /// <summary>
        /// Set once adjustEditItemPanelToScreen has moved the panel, so later calls leave its
        /// position as it is.
        /// </summary>
        private bool _panelAdjusted;
        [Inject] private ILocalizationService _localization;
        /// <summary>
        /// Cached by Initialize from the manager. updateDataDisplay, the brake-intensity refresh
        /// and OnDestroy read node and route data through this reference, while most setters look
        /// the route up again through the manager.
        /// </summary>
        private RouteCreator.FreeRouteController _underEditionRoute;

        public void Validate()
        {
            mojoPanelController.ValidateScriptsInTabs();
        }

        public bool IsScriptsCodeOK()
        {
            return mojoPanelController.IsScriptsCodeOk();
        }

        /// <summary>
        /// Order matters here: the entity options are built for the character's type before
        /// updateDataDisplay looks up the entry index in that list, and the values are loaded
        /// before setUIAccordingToFreeRouteLogic greys out rows based on the toggle states.
        /// </summary>
        [Inject]
        public void Initialize()
        {
            _underEditionRoute = _frManager.getUnderEditModeRoute();
            
            updateEntityDropdownOptions(_underEditionRoute._character.type);

            if (configuration.TMBaseProduct.Equals("LOGSIM", StringComparison.OrdinalIgnoreCase))
            {   //CUT ball type free routes for logsim version.
                // Single throws unless exactly one option has the text "Ball", so under the LOGSIM
                // product the type list must hold that entry exactly once.
                entitytypeDropdown.options.Remove(entitytypeDropdown.options.Single(item => item.text == "Ball")); 
            }

            updateDataDisplay();

            setUIAccordingToFreeRouteLogic();

            // Registers this panel as the scene service's item options panel.
            _tmSceneService.ItemOptionsPanel = this;
        }

        /// <summary>
        /// The toggle listeners are attached here, so toggle changes made after Start has run also
        /// re-run the UI rules below.
        /// </summary>
        private void Start()
        {
            forceSpeedToggle.onValueChanged.AddListener(a =>{
                 setUIAccordingToForceSpeedToggle();
            });

            // Turning passive on first copies the previous node's data into the selected node (not
            // on the first node) and refreshes the fields, then re-applies the enabled state;
            // turning it off only re-applies the enabled state.
            passiveToggle.onValueChanged.AddListener(a => {
                                            
                if(passiveToggle.isOn)
                    setSelectedDataAsPreviousNode();

                setUIAccordingToPassiveToggle();
            });

            // Loads the route's scripts into the script tabs. When the manager holds pending
            // script code for this route id, that code replaces the text of the first tab, which
            // is the tab OnDestroy reads back.
            mojoPanelController.ReadScripts(_frManager.getSelectedRoute().routeData.Scripts);
            
            if (_frManager._routeIdsWithMojoScripts.ContainsKey(_frManager.getRouteIdFromSelectedNode()))
            {
                int routeId = _frManager.getRouteIdFromSelectedNode();
                string scriptCode = _frManager._routeIdsWithMojoScripts[routeId];

                mojoPanelController.getTabs.ElementAt(0).Value.text = scriptCode;
            }

            SetKeyboardMapEnabled(false);
        }

        /// <summary>
        /// Empty text is ignored, so clearing the field keeps the stored route name.
        /// </summary>
        public void SetRouteName()
        {
            if (!string.IsNullOrEmpty(routeNameInputField.text))
            {       
                SetRouteName(routeNameInputField.text);
            }
        }

        private void SetRouteName(string name)
        {
            _frManager.setRouteName(_frManager.getFrcFromSelectedNodeTransform(), name);
        }

        /// <summary>
        /// The dropdown lists setting ids. Each id is mapped to a prefab name through the settings
        /// and compared with the current character's GameObject name, so re-selecting the current
        /// entity does not call the manager.
        /// </summary>
        public void setEntityFromDropDownSelection()
        {
            string entityId = entityDropdown.options[entityDropdown.value].text;
            bool isEntityDiferent = prefabNameFromId(entityId) != _frManager.getSelectedRoute()._character.gameObject.name;

            if (!string.IsNullOrEmpty(entityId) & isEntityDiferent)
            {
                SetEntityName(prefabNameFromId(entityId));
            }
        }

        private void SetEntityName(string entityName)
        {
            _frManager.setEntity(_frManager.getFrcFromSelectedNodeTransform(), entityName);            
        }

        public void SetLights()
        {
            SetLights(lightsToggle.isOn);
        }

        /// <summary>
        /// Lights, backwards and force-speed values are written to the route looked up from the
        /// selected node's route id, not to the cached route.
        /// </summary>
        private void SetLights(bool value)
        {
            _frManager.setLights(_frManager.getFrcFromRouteId(_frManager.getRouteIdFromSelectedNode()), value);
        }

        public void SetBackwards()
        {
            SetBackwards(backwardsToggle.isOn);
        }

        private void SetBackwards(bool value)
        {
            _frManager.setBackwards(_frManager.getFrcFromRouteId(_frManager.getRouteIdFromSelectedNode()), value);
        }

        public void SetForceSpeedBool()
        {
            SetForceSpeedBool(forceSpeedToggle.isOn);
        }

        private void SetForceSpeedBool(bool value)
        {
            _frManager.setForceSpeedBool(_frManager.getFrcFromRouteId(_frManager.getRouteIdFromSelectedNode()), value);
        }

        public void SetForcedSpeed()
        {
            if (!string.IsNullOrEmpty(forcedSpeedInputField.text))
            {
                // The comma is swapped for a dot before float.Parse, so the entered value is read
                // with a dot as the decimal separator in any culture. Text that still fails to
                // parse throws here.
                string value = forcedSpeedInputField.text.Replace(',', '.');
                SetForcedSpeed(float.Parse(value, CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Converts km/h to m/s by multiplying by 0.2777778 (1/3.6). For example, 36 km/h is stored
        /// as 10 m/s, and updateDataDisplay multiplies by 3.6 to show 36 again.
        /// </summary>
        private void SetForcedSpeed(float kmhspeed)
        {
            _frManager.setForcedSpeed(_frManager.getFrcFromRouteId(_frManager.getRouteIdFromSelectedNode()), kmhspeed * 0.2777778f);
        }
        
        public void SetInitialSpeed()
        {
            if (!string.IsNullOrEmpty(initialSpeedInputField.text))
            {
                // Uses the same comma-to-dot handling as SetForcedSpeed.
                string value = initialSpeedInputField.text.Replace(',', '.');
                SetInitialSpeed(float.Parse(value, CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Initial speed is a route value rather than a node value and goes to the route under
        /// edit. It is converted from km/h to m/s as in SetForcedSpeed, so 18 km/h becomes 5 m/s.
        /// </summary>
        private void SetInitialSpeed(float initialKmhSpeed)
        {
            _frManager.setInitialSpeed(_frManager.getUnderEditModeRoute(), initialKmhSpeed * 0.2777778f);
        }

        public void SetMaxSpeed()
        {
            if (!string.IsNullOrEmpty(maxSpeedInputField.text))
            {
                string value = maxSpeedInputField.text.Replace(',', '.');
                SetMaxSpeed(float.Parse(value, CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Converted from km/h to m/s like the other speeds, so 90 km/h becomes 25 m/s.
        /// </summary>
        private void SetMaxSpeed(float maxKmhSpeed)
        {
            _frManager.setMaxSpeed(_frManager.getUnderEditModeRoute(), maxKmhSpeed * 0.2777778f);
        }

        public void SetAcceleration()
        {
            if (!string.IsNullOrEmpty(accelerationInputField.text))
            {
                string value = accelerationInputField.text.Replace(',', '.');
                SetAcceleration(float.Parse(value, CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Acceleration is passed through unchanged, and updateDataDisplay shows accelerationInms2
        /// without any conversion.
        /// </summary>
        private void SetAcceleration(float acceleration)
        {
            _frManager.setAcceleration(_frManager.getUnderEditModeRoute(), acceleration);
        }

        public void SetBrakeIntensity()
        {
            if (!string.IsNullOrEmpty(brakeIntensityInputField.text))
            {
                // Parsed with float.Parse using the current culture, without the comma-to-dot swap
                // that the speed fields use.
                float num = float.Parse(brakeIntensityInputField.text);

                // Clamps to the range 0 to 10: 12 becomes 10, -3 becomes 0 and 4.5 stays 4.5.
                float brakeIntensity = num < 0 ? 0 : num > 10 ? 10 : num;

                SetBrakeIntensity(brakeIntensity);
            }

           
        }

        private void SetBrakeIntensity(float brakeIntensity)
        {            
            _frManager.setBrakeIntensity(_frManager.getUnderEditModeRoute(), brakeIntensity);
            // Rewrites the field from the stored node value, so the text shows what the manager
            // kept rather than what was typed.
            brakeIntensityInputField.text = _underEditionRoute.routeData.nodes[_frManager.getNodeIdFromSelectedNode()].brakeIntensity.ToString();
        }

        #region Buttons

        public void SetLoop()
        {
            SetLoop(loopToggle.isOn);
        }

        /// <summary>
        /// Loop and passive both pass the route under edit to the manager.
        /// </summary>
        private void SetLoop(bool value)
        {
            _frManager.setLoop(_frManager.getUnderEditModeRoute(), value);
        }

        public void SetPassive()
        {
            SetPassive(passiveToggle.isOn);
        }

        private void SetPassive(bool value)
        {
            _frManager.setPassive(_frManager.getUnderEditModeRoute(), value);
        }

        #endregion

        #region delete
        /// <summary>
        /// A route keeps at least two nodes: with a node count of 2, a localized notice is shown
        /// and nothing is deleted. Otherwise the selected node is removed from the route data, its
        /// GameObject is destroyed and the selection is cleared.
        /// </summary>
        public void deleteNode()
        {
            RouteCreator.FreeRouteController frc = _frManager.getFrcFromRouteId(_frManager.getRouteIdFromSelectedNode());

            //can not delete when last node
            if (frc.routeData.nodes.nodeCount == 2)
            {
                string title = _localization.Get("hud_not_available_title");
                string message = _localization.Get("locution_1931");
                _frManager.showPopUp(title, message);
                return;
            }

            _frManager.allSelectedRouteNodesPartOfRenderPath();
            
            // The route drops the node from its data before the node's GameObject is destroyed.
            frc.deleteNode(_frManager._selectedNode);

            GameObject.Destroy(_frManager._selectedNode.gameObject);

            // The id is read from the C# component reference, which stays readable after Destroy
            // is requested. When the deleted node had id 0 or 1, the character's initial position
            // and rotation are set again.
            if (_frManager._selectedNode.id == 0 || _frManager._selectedNode.id == 1)
            {
                _frManager.getSelectedRoute().setCharacterInitPosAndRot();
            }

            // Cleared so that later calls do not act on the destroyed node.
            _frManager._selectedNode = null;
        }

        public void deleteRoute()
        {
            _frManager.deleteFreeRoute(_frManager.getFrcFromRouteId(_frManager.getRouteIdFromSelectedNode()));
        }

        #endregion
        
        /// <summary>
        /// Adds 1, rounds half away from zero and caps the result at 10. For example, 3.4 gives 4,
        /// 2.5 gives 3.5 and then 4, and 9.6 gives 11 and then 10. Empty text sets the value to 1.
        /// </summary>
        public void addUnitToBrakeIntensity()
        {
            if (!string.IsNullOrEmpty(brakeIntensityInputField.text))
            {
                double number = Math.Round(double.Parse(brakeIntensityInputField.text) + 1, 0, MidpointRounding.AwayFromZero);
                number = number > 10 ? 10 : number;
                SetBrakeIntensity((float)number);
            }
            else
            {
                SetBrakeIntensity(1);
            }

            brakeIntensityInputField.text = _underEditionRoute.routeData.nodes[_frManager.getNodeIdFromSelectedNode()].brakeIntensity.ToString();
        }

        /// <summary>
        /// Subtracts 1, rounds half away from zero and floors the result at 0. For example, 2.5
        /// gives 1.5 and then 2, and 0.3 gives -0.7, which rounds to -1 and then becomes 0. Empty
        /// text sets the value to 0.
        /// </summary>
        public void substractUnitToBrakeIntensity()
        {
            if (!string.IsNullOrEmpty(brakeIntensityInputField.text))
            {
                double number = Math.Round(double.Parse(brakeIntensityInputField.text) - 1, 0, MidpointRounding.AwayFromZero);
                number = number < 0 ? 0 : number;
                SetBrakeIntensity((float)number);
            }
            else
            {
                SetBrakeIntensity(0);
            }

            brakeIntensityInputField.text = _underEditionRoute.routeData.nodes[_frManager.getNodeIdFromSelectedNode()].brakeIntensity.ToString();
        }

        #region UI management

        /// <summary>
        /// Names the input rows handled by getField and setField. entityNameInputFieldType has no
        /// case in getField, so it maps to null.
        /// </summary>
        private enum InputFieldType
        {
            routeNameInputField,
            entityNameInputFieldType,
            forcedSpeedInputField,
            initialSpeedInputField,
            maxSpeedInputField,
            accelerationInputField,
            brakeIntensityInputField
        }
        /// <summary>
        /// Selects the colour in getColor. When enabled, only textBoxPlaceHolder differs from
        /// label; textBoxTextComponent is treated like label.
        /// </summary>
        private enum TextType
        {
            label,
            textBoxPlaceHolder,
            textBoxTextComponent
        }
        private enum ToggleFieldType
        {
            lightsToggle,
            backwardsToggle,
            forceSpeedToggle,
            loopToggle,
            passiveToggle
        }
        /// <summary>
        /// Maps each enum value to its serialized widget, and any value without a case returns
        /// null.
        /// </summary>
        private Toggle getField(ToggleFieldType type) => type switch
        {
            ToggleFieldType.lightsToggle => lightsToggle,
            ToggleFieldType.backwardsToggle => backwardsToggle,
            ToggleFieldType.forceSpeedToggle => forceSpeedToggle,
            ToggleFieldType.loopToggle => loopToggle,
            ToggleFieldType.passiveToggle => passiveToggle,
            _ => null,
        };

        private TMP_InputField getField(InputFieldType type) => type switch
        {
            InputFieldType.routeNameInputField => routeNameInputField,
            InputFieldType.forcedSpeedInputField => forcedSpeedInputField,
            InputFieldType.initialSpeedInputField => initialSpeedInputField,
            InputFieldType.maxSpeedInputField => maxSpeedInputField,
            InputFieldType.accelerationInputField => accelerationInputField,
            InputFieldType.brakeIntensityInputField => brakeIntensityInputField,
            _ => null,
        };

        /// <summary>
        /// When asToggleVale is true, the row is enabled exactly when the toggle is on; when it is
        /// false, exactly when the toggle is off. All TextMeshPro texts under the field's parent
        /// take the label colour and the placeholder takes its own. When the parent has any
        /// buttons, the first two are recoloured, so such a row needs at least two buttons.
        /// </summary>
        private void setField(InputFieldType type, Toggle fromWhomFieldDependsToggle, bool asToggleVale)
        {
            var interaction = asToggleVale ? fromWhomFieldDependsToggle.isOn : !fromWhomFieldDependsToggle.isOn;

            getField(type).interactable = interaction;

            foreach (var text in getField(type).gameObject.transform.parent.GetComponentsInChildren<TextMeshProUGUI>())
            {
                text.color = getColor(TextType.label, interaction);
            }

            getField(type).placeholder.color = getColor(TextType.textBoxPlaceHolder, interaction);

            Button[] buttons = getField(type).gameObject.transform.parent.GetComponentsInChildren<Button>();
            if (buttons.Length != 0)
            {
                buttons[0].targetGraphic.color = getColor(TextType.label, interaction);
                buttons[1].targetGraphic.color = getColor(TextType.label, interaction);
            }
        }

        /// <summary>
        /// Applies the same toggle rule as setField to a dropdown, recolouring its parent's texts
        /// and its arrow image to match.
        /// </summary>
        private void setDropdownField(TMP_Dropdown dropdown, Toggle fromWhomFieldDependsToggle, bool asToggleVale, Image arrowImage)
        {
            var interaction = asToggleVale ? fromWhomFieldDependsToggle.isOn : !fromWhomFieldDependsToggle.isOn;

            dropdown.interactable = interaction;

            foreach (var text in dropdown.gameObject.transform.parent.GetComponentsInChildren<TextMeshProUGUI>())
            {
                text.color = getColor(TextType.label, interaction);
            }
            arrowImage.color = getColor(TextType.label, interaction);
        }

        /// <summary>
        /// Sets the dropdown's state directly from setAs rather than from a toggle.
        /// </summary>
        private void setDropdownField(TMP_Dropdown dropdown, bool setAs, Image arrowImage)
        {
            dropdown.interactable = setAs;

            foreach (var text in dropdown.gameObject.transform.parent.GetComponentsInChildren<TextMeshProUGUI>())
            {
                text.color = getColor(TextType.label, setAs);
            }
            arrowImage.color = getColor(TextType.label, setAs);
        }

        /// <summary>
        /// Toggle rows recolour their check graphic and only the first TextMeshPro label found
        /// under the parent.
        /// </summary>
        private void setField(ToggleFieldType type, Toggle fromWhomFieldDependsToggle, bool asToggleVale)
        {
            var interaction = asToggleVale ? fromWhomFieldDependsToggle.isOn : !fromWhomFieldDependsToggle.isOn;

            getField(type).interactable = interaction;
            getField(type).graphic.color = getColor(TextType.label, interaction) ;
            getField(type).gameObject.transform.parent.GetComponentInChildren<TextMeshProUGUI>().color = getColor(TextType.label, interaction); 

            Button[] buttons = getField(type).gameObject.transform.parent.GetComponentsInChildren<Button>();
            if (buttons.Length != 0)
            {
                for (int i = 0; i < buttons.Length; i++)
                {
                    buttons[0].targetGraphic.color = getColor(TextType.label, interaction);
                    buttons[1].targetGraphic.color = getColor(TextType.label, interaction);
                }
            }
        }
        /// <summary>
        /// Direct variant: setAs enables or disables the row regardless of any toggle, for rules
        /// that do not follow a single toggle.
        /// </summary>
        private void setField(InputFieldType type, bool setAs)
        {
            getField(type).interactable = setAs;

            foreach (var text in getField(type).gameObject.transform.parent.GetComponentsInChildren<TextMeshProUGUI>())
            {
                text.color = getColor(TextType.label, setAs);
            }

            getField(type).placeholder.color = getColor(TextType.textBoxPlaceHolder, setAs);

            Button[] buttons = getField(type).gameObject.transform.parent.GetComponentsInChildren<Button>();
            if (buttons.Length != 0)
            {
                buttons[0].targetGraphic.color = getColor(TextType.label, setAs);
                buttons[1].targetGraphic.color = getColor(TextType.label, setAs);
            }
        }
        private void setField(ToggleFieldType type, bool setAs)
        {
            getField(type).interactable = setAs;
            getField(type).graphic.color = getColor(TextType.label, setAs);
            getField(type).gameObject.transform.parent.GetComponentInChildren<TextMeshProUGUI>().color = getColor(TextType.label, setAs);
            Button[] buttons = getField(type).gameObject.transform.parent.GetComponentsInChildren<Button>();
            if (buttons.Length != 0)
            {
                buttons[0].targetGraphic.color = getColor(TextType.label, setAs);
                buttons[1].targetGraphic.color = getColor(TextType.label, setAs);
            }
        }



        /// <summary>
        /// When enabled, labels are opaque white and placeholders are grey (101,101,101) at alpha
        /// 230. When disabled, every text type is a darker grey (64,64,64) at alpha 230, since
        /// 255-154 is 101 and 255-191 is 64.
        /// </summary>
        private Color32 getColor(TextType type, bool status)
        {
            Color32 color;
            if (status)
            {
                color = type == TextType.textBoxPlaceHolder ? new Color32(255 - 154, 255 - 154, 255 - 154, 230) : new Color32(255, 255, 255, 255);
            }
            else
            {
                color = new Color32(255 - 191, 255 - 191, 255 - 191, 230);
            }

            return color;
        }

        /// <summary>
        /// Forced speed is editable only while force speed is on, and max speed, acceleration and
        /// brake intensity only while it is off. Initial speed is locked on interior nodes and
        /// otherwise follows the same off rule.
        /// </summary>
        private void setUIAccordingToForceSpeedToggle()
        {          
            setField(InputFieldType.forcedSpeedInputField, forceSpeedToggle, true);
            if (_frManager.isSelectedNodeInner())
            {
                setField(InputFieldType.initialSpeedInputField, false);
            }
            else
            {
                setField(InputFieldType.initialSpeedInputField, forceSpeedToggle, false);
            }
            setField(InputFieldType.maxSpeedInputField, forceSpeedToggle, false);
            setField(InputFieldType.accelerationInputField, forceSpeedToggle, false);
            setField(InputFieldType.brakeIntensityInputField, forceSpeedToggle, false);
        }

        private void setUIAccordingToPassiveToggle()
        {
            // Passed as asToggleVale, aeap leaves a row enabled only when the node is not interior
            // and passive is off. If aeap is true, the toggle is off and the result is false; if
            // aeap is false, the result is !isOn.
            bool aeap = _frManager.isSelectedNodeInner() && !passiveToggle.isOn;
            setField(InputFieldType.routeNameInputField, passiveToggle, aeap);
            setDropdownField(entitytypeDropdown, passiveToggle, aeap, typeDropdownArrowImage);
            setDropdownField(entityDropdown, passiveToggle, aeap, dropdownArrowImage);
          
            // setUIAccordingEntityType runs after this inside setUIAccordingToFreeRouteLogic and
            // sets these two rows again from the character type.
            bool lightsAndBackwardsEditable = entitytypeDropdown.value != 1 && !passiveToggle.isOn; 
            setField(ToggleFieldType.lightsToggle, passiveToggle, lightsAndBackwardsEditable);
            setField(ToggleFieldType.backwardsToggle, passiveToggle, lightsAndBackwardsEditable);
            // With false as the flag, these rows are enabled only while passive is off.
            setField(ToggleFieldType.forceSpeedToggle, passiveToggle, false);
            setField(InputFieldType.forcedSpeedInputField, passiveToggle, false);
            setField(InputFieldType.initialSpeedInputField, passiveToggle, aeap);
            setField(InputFieldType.maxSpeedInputField, passiveToggle, false);
            setField(InputFieldType.accelerationInputField, passiveToggle, false);
            setField(InputFieldType.brakeIntensityInputField, passiveToggle, false);
            setField(ToggleFieldType.loopToggle, passiveToggle, aeap);
            // With passive off, the force-speed toggle is re-enabled, and the force-speed rules
            // then narrow which speed rows stay editable.
            if (!passiveToggle.isOn)
            {
                setField(ToggleFieldType.forceSpeedToggle, true);
                setUIAccordingToForceSpeedToggle();
            }
        }

        /// <summary>
        /// Order matters: each later step overwrites the state of rows an earlier step set, so the
        /// interior-node and entity-type rules win over the passive rules.
        /// </summary>
        private void setUIAccordingToFreeRouteLogic()
        {                      
            setUIAccordingToPassiveToggle();
            setUIAccordingToIsInteriorNode();
            setUIAccordingEntityType();
        }

        private void setUIAccordingToIsInteriorNode()
        {
            bool isInteriorNode = _frManager.isSelectedNodeInner();
            setField(InputFieldType.routeNameInputField, !isInteriorNode);
            setDropdownField(entitytypeDropdown, !isInteriorNode, typeDropdownArrowImage);
            setDropdownField(entityDropdown, !isInteriorNode, dropdownArrowImage);

            // Initial speed is editable only on a non-interior node with both passive and force
            // speed off.
            bool initialSpeedEditable = !isInteriorNode && (!passiveToggle.isOn && !forceSpeedToggle.isOn);
            setField(InputFieldType.initialSpeedInputField, initialSpeedEditable);

            setField(ToggleFieldType.loopToggle, !isInteriorNode);
            // Only outer nodes change the passive toggle: it is locked on the route's first node
            // and enabled on the others. On interior nodes it keeps its current state.
            if (!isInteriorNode)
            {
                bool isFirstNode = _frManager.isSelectedNodeTheFirst();
                setField(ToggleFieldType.passiveToggle, !isFirstNode);
            }
        }

        /// <summary>
        /// Skipped while passive is on, which leaves the rows disabled by
        /// setUIAccordingToPassiveToggle. Otherwise, lights and backwards are editable only for
        /// vehicle or logsimVehicle characters.
        /// </summary>
        public void setUIAccordingEntityType()
        {
            if (!passiveToggle.isOn)
            {
                RouteCreator.FreeRouteCharacter character = _frManager.getSelectedRoute()._character;

                bool getvalue = character.isVehicle || character.isLogsimVehicle;

                setField(ToggleFieldType.lightsToggle, getvalue);
                setField(ToggleFieldType.backwardsToggle, getvalue);
            }
        }




        #endregion

        #region dataDisplay

        /// <summary>
        /// Fills every field from the route under edit and the selected node. Speeds are stored in
        /// m/s and shown in km/h by multiplying by 3.6, so 10 m/s shows as 36. Setting isOn on a
        /// toggle invokes its onValueChanged listeners when the value changes, so after Start this
        /// also re-runs the force-speed and passive UI logic.
        /// </summary>
        private void updateDataDisplay()
        {
            string editItemPanelTitleInner = _localization.Get("locution_1925");
            string editItemPanelTitleOuter = _localization.Get("locution_1917");
            panelTitle.text = _frManager.isSelectedNodeInner() ? editItemPanelTitleInner : editItemPanelTitleOuter;

            routeNameInputField.text = _underEditionRoute.routeData.name;

            int character = (int)_frManager.getSelectedRoute()._character.type;
            // Type 3 is shown as dropdown entry 0, so a logsimVehicle character and a vehicle
            // select the same type entry. updateEntityDropdownOptions adds the logsimVehicle
            // models to the vehicle list to match this.
            character = character == (int)AssetType.logsimVehicle ? (int)AssetType.vehicle : character; // because it is mandatory to mantain AssetType logsimVehicle in the enum AssetType.

            entitytypeDropdown.value = character;
            // Must follow the building of the options for this type, since the index is looked up
            // in the current option list.
            entityDropdown.value = indexFromPrefabName();

            lightsToggle.isOn = _underEditionRoute.routeData.nodes[_frManager.getNodeIdFromSelectedNode()].lights;
            backwardsToggle.isOn = _underEditionRoute.routeData.nodes[_frManager.getNodeIdFromSelectedNode()].backwards;
            forceSpeedToggle.isOn = _underEditionRoute.routeData.nodes[_frManager.getNodeIdFromSelectedNode()].forceVehicleSpeed;
            forcedSpeedInputField.text = (_underEditionRoute.routeData.nodes[_frManager.getNodeIdFromSelectedNode()].forcedSpeed * 3.6f).ToString();

            initialSpeedInputField.text = (_underEditionRoute.routeData.initialSpeed * 3.6f).ToString();
            maxSpeedInputField.text = (_underEditionRoute.routeData.nodes[_frManager.getNodeIdFromSelectedNode()].maxSpeed * 3.6f).ToString();
            accelerationInputField.text = _underEditionRoute.routeData.nodes[_frManager.getNodeIdFromSelectedNode()].accelerationInms2.ToString();
            brakeIntensityInputField.text = _underEditionRoute.routeData.nodes[_frManager.getNodeIdFromSelectedNode()].brakeIntensity.ToString();

            loopToggle.isOn = _underEditionRoute.routeData.loop;
            passiveToggle.isOn = _underEditionRoute.routeData.nodes[_frManager.getNodeIdFromSelectedNode()].isPasiveNode;
        }

        /// <summary>
        /// The type dropdown index is cast straight to AssetType, so its entries follow the enum
        /// order. The entity list is rebuilt, the current character is selected in it when present,
        /// and setEntityFromDropDownSelection applies whichever entry ends up selected.
        /// </summary>
        public void updateEntityDropdownAccordingToSelectedType()
        {
            updateEntityDropdownOptions((AssetType)entitytypeDropdown.value);
            entityDropdown.value = indexFromPrefabName();
            setEntityFromDropDownSelection();
        }

        /// <summary>
        /// Lists the setting ids whose asset type matches. For vehicle, logsimVehicle ids are
        /// appended after the plain vehicle ids, which matches updateDataDisplay showing both under
        /// the vehicle entry.
        /// </summary>
        private void updateEntityDropdownOptions(AssetType type)
        {
            entityDropdown.options.Clear();

            _settings.characterOptions
                .Where(option => option.Value.Item2 == type)
                .Select(option => option.Key)
                .ToList()
                .ForEach(option => entityDropdown.options.Add(new TMP_Dropdown.OptionData(option)));

            if (type == AssetType.vehicle)
            {
                _settings.characterOptions
                .Where(option => option.Value.Item2 == AssetType.logsimVehicle)
                .Select(option => option.Key)
                .ToList()
                .ForEach(option => entityDropdown.options.Add(new TMP_Dropdown.OptionData(option)));
            }
        }


        #endregion

        #region Utility

        /// <summary>
        /// The dictionary indexer throws for an unknown id. A known id with an empty prefab name is
        /// logged and returned as it is.
        /// </summary>
        private string prefabNameFromId(string id)
        {
            string name = _settings.characterOptions[id].Item1;

            if (string.IsNullOrEmpty(name))
            {
                Debug.LogError("No prefab name was ound for the id: " + id);
            }

            return name;
        }

        /// <summary>
        /// Finds the settings id whose prefab name equals the current character's GameObject name,
        /// then returns that id's position in the entity dropdown. Returns -1 after logging when
        /// the character is not in the current list, for example after switching to another type.
        /// </summary>
        private int indexFromPrefabName()
        {
            string id = _settings.characterOptions.FirstOrDefault(option => option.Value.Item1 == _frManager.getSelectedRoute()._character.gameObject.name).Key;

            if (string.IsNullOrEmpty(id))
            {
                Debug.LogError("id not found for prefab name: " + _frManager.getSelectedRoute()._character.gameObject.name);
            }
            
            int index = entityDropdown.options.FindIndex(option => option.text == id);
            
            if (index < 0)
            {
                Debug.LogError("index not found for option id: " + id);
            }
            
            return index;
        }

        /// <summary>
        /// The first node has no predecessor, so nothing is copied or refreshed there.
        /// </summary>
        private void setSelectedDataAsPreviousNode()
        {
            if (!_frManager.isSelectedNodeTheFirst())
            {
                _frManager.setSelectedDataAsPreviousNode();
                updateDataDisplay();
            }
        }

        /// <summary>
        /// Node clicks are disabled before the move gizmo is shown on the node's GameObject.
        /// </summary>
        public virtual void ShowMoveGizmo()
        {
            _frManager._selectedNode.setNodeUIClickable(false);
            _tmSceneService.ShowMoveGizmo(_frManager._selectedNode.gameObject);            
        }

        /// <summary>
        /// Runs only when a route is still in edit mode. Non-empty code in the first script tab is
        /// handed to the manager. An empty tab on a route that had pending script code queues that
        /// route's first script file for removal and drops the route id from the pending-script
        /// map. In both cases, edit mode is then ended.
        /// </summary>
        private void OnDestroy()
        {
           
            if (ObjectUtil.IsNotNull(_frManager.getUnderEditModeRoute()))
            {
                bool thereAreMojoScriptsForRoute = _frManager._routeIdsWithMojoScripts.ContainsKey(_underEditionRoute.routeData.id);
                string code = mojoPanelController.getTabs.ElementAt(0).Value.text;
                if (!string.IsNullOrEmpty(code))
                {
                    _frManager.updateMojoScriptsInManager(_frManager.getUnderEditModeRoute(), code);
                }
                else if (thereAreMojoScriptsForRoute)
                {
                    string fileNameToRemove = _underEditionRoute.routeData.Scripts.ElementAt(0).FileName;
                    tmGlobalService.AddScriptToRemove(fileNameToRemove);
                    _frManager._routeIdsWithMojoScripts.Remove(_underEditionRoute.routeData.id);
                }

                _frManager.getUnderEditModeRoute().editionStatus = false;

            }
        }

        #endregion

        /// <summary>
        /// Runs once per panel instance. If the panel would pass the right edge, it is moved left
        /// by panelWidth. For example, a click at x 1500 with canvas width 200 and panel width 300
        /// on a 1920-pixel screen gives 1500+500 &gt; 1920, so the panel shifts 500 left. A click
        /// at y 100 with panelHeight 300 gives -200, so the panel moves up by 200.
        /// </summary>
        public void adjustEditItemPanelToScreen()
        {
            if (_panelAdjusted) return;

            Vector3 nodeScreenPos = _frManager._selectedNode.pixelCoorsMousePosOnClick;

            RectTransform canvasRT = transform as RectTransform;
            Rect canvasRect = canvasRT.rect;

            Rect panelRect = panel.GetComponent<RectTransform>().rect;

            float panelWidth = canvasRect.width + panelRect.width;
            float panelHeight = Mathf.Abs(panel.transform.localPosition.y) + panelRect.height;

            //if out of right side of the screen
            if (nodeScreenPos.x + panelWidth > Screen.width)
            {
                panel.transform.localPosition -= new Vector3(panelWidth, 0, 0);
            }
            //If out of top border of the screen
            if (nodeScreenPos.y - panelHeight < 0)
            {
                panel.transform.localPosition += new Vector3(0, panelHeight - nodeScreenPos.y, 0);
            }

            _panelAdjusted = true;
        }

        /// <summary>
        /// Playing hides the route's line renderer, and stopping shows it again.
        /// </summary>
        public void playRouteUnderEdition()
        {
            _underEditionRoute.play();
            _frManager.setRouteLineRendererEnabled(_underEditionRoute, false);
        }
        public void stopRouteUnderEdition()
        {
            _underEditionRoute.stop();
            _frManager.setRouteLineRendererEnabled(_underEditionRoute, true);
        }

    }
}
