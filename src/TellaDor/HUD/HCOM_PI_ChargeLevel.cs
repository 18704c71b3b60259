/*
 * Shows five charge-level buttons, for 0, 25, 50, 75 and 100 percent, as a single choice: a
 * recognized selection leaves exactly one of them visually active. The vehicle's HUD configuration
 * decides Available. InitializeComponent sets the starting choice from the exercise's
 * WEIGHT_CHARGE parameter. ShowComponent attaches the click handler to every button and OnDisable
 * detaches it; both are skipped when the component is unavailable. Clicks change only which button
 * looks active.
 */
using TellaDor.Services;
using VehicleDynamics;
using Zenject;
using TellaDor.Services.Passengers;

namespace TellaDor.HUD
{
    public class HCOM_PI_ChargeLevel : InstructorHComponent
    {
        private HDES_PI_ChargeLevel chargeLevelDescriptor;

        [Inject]
        IContextService _contextService;
        [Inject]
        IVehicleService _vehicleService;

        /// <summary>
        /// Subscribes all five buttons to one handler, which tells them apart by reference.
        /// </summary>
        public override void ShowComponent(object screenData)
        {
            base.ShowComponent(screenData);
            if (!Available)
            {
                return;
            }

            chargeLevelDescriptor.Charge00Button.GetComponent<HCOM_PI_Value>().OnClickPIButton += OnClickPIButton;
            chargeLevelDescriptor.Charge25Button.GetComponent<HCOM_PI_Value>().OnClickPIButton += OnClickPIButton;
            chargeLevelDescriptor.Charge50Button.GetComponent<HCOM_PI_Value>().OnClickPIButton += OnClickPIButton;
            chargeLevelDescriptor.Charge75Button.GetComponent<HCOM_PI_Value>().OnClickPIButton += OnClickPIButton;
            chargeLevelDescriptor.Charge100Button.GetComponent<HCOM_PI_Value>().OnClickPIButton += OnClickPIButton;
        }

        /// <summary>
        /// Parses the parameter with invariant culture, so 0.5 reads correctly where the system
        /// uses a decimal comma. The float is compared exactly to 0, 0.25, 0.5, 0.75 and 1, which
        /// are exact in binary, so 0.25 matches Charge25Button. A value such as 0.3 or 2, a missing
        /// key, or unparsable text matches no branch and leaves every button as it was.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);

            chargeLevelDescriptor = (HDES_PI_ChargeLevel)descriptor;

            if (!Available)
            {
                return;
            }

            string tContextValue = string.Empty;
            float parsedValue;
            if (_contextService.OriginalExerciseParameteres.TryGetValue("WEIGHT_CHARGE", out tContextValue) && float.TryParse(tContextValue, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out parsedValue))
            {
                if (parsedValue == 0)
                {
                    ToggleVisualActivation(chargeLevelDescriptor.Charge00Button, true);
                    ToggleVisualActivation(chargeLevelDescriptor.Charge25Button, false);
                    ToggleVisualActivation(chargeLevelDescriptor.Charge50Button, false);
                    ToggleVisualActivation(chargeLevelDescriptor.Charge75Button, false);
                    ToggleVisualActivation(chargeLevelDescriptor.Charge100Button, false);
                }
                else if (parsedValue == 0.25)
                {
                    ToggleVisualActivation(chargeLevelDescriptor.Charge00Button, false);
                    ToggleVisualActivation(chargeLevelDescriptor.Charge25Button, true);
                    ToggleVisualActivation(chargeLevelDescriptor.Charge50Button, false);
                    ToggleVisualActivation(chargeLevelDescriptor.Charge75Button, false);
                    ToggleVisualActivation(chargeLevelDescriptor.Charge100Button, false);
                }
                else if (parsedValue == 0.5)
                {
                    ToggleVisualActivation(chargeLevelDescriptor.Charge00Button, false);
                    ToggleVisualActivation(chargeLevelDescriptor.Charge25Button, false);
                    ToggleVisualActivation(chargeLevelDescriptor.Charge50Button, true);
                    ToggleVisualActivation(chargeLevelDescriptor.Charge75Button, false);
                    ToggleVisualActivation(chargeLevelDescriptor.Charge100Button, false);
                }
                else if (parsedValue == 0.75)
                {
                    ToggleVisualActivation(chargeLevelDescriptor.Charge00Button, false);
                    ToggleVisualActivation(chargeLevelDescriptor.Charge25Button, false);
                    ToggleVisualActivation(chargeLevelDescriptor.Charge50Button, false);
                    ToggleVisualActivation(chargeLevelDescriptor.Charge75Button, true);
                    ToggleVisualActivation(chargeLevelDescriptor.Charge100Button, false);
                }
                else if (parsedValue == 1f)
                {
                    ToggleVisualActivation(chargeLevelDescriptor.Charge00Button, false);
                    ToggleVisualActivation(chargeLevelDescriptor.Charge25Button, false);
                    ToggleVisualActivation(chargeLevelDescriptor.Charge50Button, false);
                    ToggleVisualActivation(chargeLevelDescriptor.Charge75Button, false);
                    ToggleVisualActivation(chargeLevelDescriptor.Charge100Button, true);
                }
            }
        }

        /// <summary>
        /// Activates the clicked button and deactivates the other four, in the same pattern as the
        /// initial selection; a null or unknown selectable changes nothing.
        /// </summary>
        void OnClickPIButton(UnityEngine.UI.Selectable obj)
        {
            if (obj != null)
            {
                if (obj == chargeLevelDescriptor.Charge00Button)
                {
                    ToggleVisualActivation(chargeLevelDescriptor.Charge00Button, true);
                    ToggleVisualActivation(chargeLevelDescriptor.Charge25Button, false);
                    ToggleVisualActivation(chargeLevelDescriptor.Charge50Button, false);
                    ToggleVisualActivation(chargeLevelDescriptor.Charge75Button, false);
                    ToggleVisualActivation(chargeLevelDescriptor.Charge100Button, false);
                }
                else if (obj == chargeLevelDescriptor.Charge25Button)
                {
                    ToggleVisualActivation(chargeLevelDescriptor.Charge00Button, false);
                    ToggleVisualActivation(chargeLevelDescriptor.Charge25Button, true);
                    ToggleVisualActivation(chargeLevelDescriptor.Charge50Button, false);
                    ToggleVisualActivation(chargeLevelDescriptor.Charge75Button, false);
                    ToggleVisualActivation(chargeLevelDescriptor.Charge100Button, false);
                }
                else if (obj == chargeLevelDescriptor.Charge50Button)
                {
                    ToggleVisualActivation(chargeLevelDescriptor.Charge00Button, false);
                    ToggleVisualActivation(chargeLevelDescriptor.Charge25Button, false);
                    ToggleVisualActivation(chargeLevelDescriptor.Charge50Button, true);
                    ToggleVisualActivation(chargeLevelDescriptor.Charge75Button, false);
                    ToggleVisualActivation(chargeLevelDescriptor.Charge100Button, false);
                }
                else if (obj == chargeLevelDescriptor.Charge75Button)
                {
                    ToggleVisualActivation(chargeLevelDescriptor.Charge00Button, false);
                    ToggleVisualActivation(chargeLevelDescriptor.Charge25Button, false);
                    ToggleVisualActivation(chargeLevelDescriptor.Charge50Button, false);
                    ToggleVisualActivation(chargeLevelDescriptor.Charge75Button, true);
                    ToggleVisualActivation(chargeLevelDescriptor.Charge100Button, false);
                }
                else if (obj == chargeLevelDescriptor.Charge100Button)
                {
                    ToggleVisualActivation(chargeLevelDescriptor.Charge00Button, false);
                    ToggleVisualActivation(chargeLevelDescriptor.Charge25Button, false);
                    ToggleVisualActivation(chargeLevelDescriptor.Charge50Button, false);
                    ToggleVisualActivation(chargeLevelDescriptor.Charge75Button, false);
                    ToggleVisualActivation(chargeLevelDescriptor.Charge100Button, true);
                }
            }
        }

        /// <summary>
        /// Read from the remote vehicle's HUD configuration. When false, InitializeComponent stops
        /// before reading the parameter, and ShowComponent and OnDisable return early.
        /// </summary>
        protected override void CheckCategoryAvailability()
        {
            Available = _vehicleService.RemoteStaticInfo.HudConfigurationParameters.AllowablePILoadCategory;
        }

        /// <summary>
        /// Unity calls this when the component is disabled. The Available guard matches
        /// ShowComponent's, and removing a handler that was never added leaves the event unchanged.
        /// </summary>
        void OnDisable()
        {
            if (!Available)
            {
                return;
            }

            chargeLevelDescriptor.Charge00Button.GetComponent<HCOM_PI_Value>().OnClickPIButton -= OnClickPIButton;
            chargeLevelDescriptor.Charge25Button.GetComponent<HCOM_PI_Value>().OnClickPIButton -= OnClickPIButton;
            chargeLevelDescriptor.Charge50Button.GetComponent<HCOM_PI_Value>().OnClickPIButton -= OnClickPIButton;
            chargeLevelDescriptor.Charge75Button.GetComponent<HCOM_PI_Value>().OnClickPIButton -= OnClickPIButton;
            chargeLevelDescriptor.Charge100Button.GetComponent<HCOM_PI_Value>().OnClickPIButton -= OnClickPIButton;
        }
    }
}
