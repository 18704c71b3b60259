/*
 * Lets the instructor choose the load viscosity among low, mid and high buttons, with one lit at a
 * time. InitializeComponent presets the buttons from the CHARGE_VISCOSITY exercise parameter,
 * ShowComponent hooks each button's HCOM_PI_Value click event, and OnDisable unhooks it. All
 * subscription work is skipped when the vehicle's static info does not allow load viscosity.
 */
using System;
using Zenject;

namespace TellaDor.HUD
{
    public class HCOM_PI_ChargeViscosity : InstructorHComponent
    {
        /// <summary>
        /// Assigned in InitializeComponent; every other member reads it, so initialization must
        /// come first.
        /// </summary>
        private HDES_PI_ChargeViscosity _chargeViscosityDescriptor;

        [Inject]
        private TellaDor.Services.IContextService _contextService;

        [Inject]
        VehicleDynamics.IVehicleService vehicleService;

        public override void ShowComponent(object screenData)
        {
            base.ShowComponent(screenData);

            // When the category is unavailable the buttons are not hooked, matching the early
            // return in OnDisable.
            if (!Available)
                return;

            _chargeViscosityDescriptor.LowViscositySelectable.GetComponent<HCOM_PI_Value>().OnClickPIButton += OnClickPIButton;
            _chargeViscosityDescriptor.MidViscositySelectable.GetComponent<HCOM_PI_Value>().OnClickPIButton += OnClickPIButton;
            _chargeViscosityDescriptor.HighViscositySelectable.GetComponent<HCOM_PI_Value>().OnClickPIButton += OnClickPIButton;
        }

        /// <summary>
        /// Presets from CHARGE_VISCOSITY using exact, case-sensitive string comparison: "HIGH",
        /// "MEDIUM" and "LOW" light the high, mid and low button respectively and dim the other
        /// two. A missing key or any other value leaves the buttons unchanged.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);

            _chargeViscosityDescriptor = (HDES_PI_ChargeViscosity)descriptor;

            string viscosityParam = String.Empty;

            if (_contextService.OriginalExerciseParameteres.TryGetValue("CHARGE_VISCOSITY", out viscosityParam))
            {
                if (viscosityParam.Equals("HIGH"))
                {
                    ToggleVisualActivation(_chargeViscosityDescriptor.HighViscositySelectable, true);
                    ToggleVisualActivation(_chargeViscosityDescriptor.MidViscositySelectable, false);
                    ToggleVisualActivation(_chargeViscosityDescriptor.LowViscositySelectable, false);
                }
                else if (viscosityParam.Equals("MEDIUM"))
                {
                    ToggleVisualActivation(_chargeViscosityDescriptor.HighViscositySelectable, false);
                    ToggleVisualActivation(_chargeViscosityDescriptor.MidViscositySelectable, true);
                    ToggleVisualActivation(_chargeViscosityDescriptor.LowViscositySelectable, false);
                }
                else if (viscosityParam.Equals("LOW"))
                {
                    ToggleVisualActivation(_chargeViscosityDescriptor.HighViscositySelectable, false);
                    ToggleVisualActivation(_chargeViscosityDescriptor.MidViscositySelectable, false);
                    ToggleVisualActivation(_chargeViscosityDescriptor.LowViscositySelectable, true);
                }
            }
        }

        protected override void CheckCategoryAvailability()
        {
            // The result gates both ShowComponent's subscriptions and OnDisable's removals.
            Available = vehicleService.RemoteStaticInfo.AllowableLoadViscosity();
        }

        private void OnDisable()
        {
            if (!Available)
                return;

            // Removes exactly the three handlers ShowComponent added.
            _chargeViscosityDescriptor.LowViscositySelectable.GetComponent<HCOM_PI_Value>().OnClickPIButton -= OnClickPIButton;
            _chargeViscosityDescriptor.MidViscositySelectable.GetComponent<HCOM_PI_Value>().OnClickPIButton -= OnClickPIButton;
            _chargeViscosityDescriptor.HighViscositySelectable.GetComponent<HCOM_PI_Value>().OnClickPIButton -= OnClickPIButton;
        }

        /// <summary>
        /// Identifies the clicked Selectable by reference. For example, the mid button lights mid
        /// and dims high and low, while a selectable that is none of the three is ignored.
        /// </summary>
        private void OnClickPIButton(UnityEngine.UI.Selectable obj)
        {
            if (ObjectUtil.IsNotNull(obj))
            {
                if (obj == _chargeViscosityDescriptor.HighViscositySelectable)
                {
                    ToggleVisualActivation(_chargeViscosityDescriptor.HighViscositySelectable, true);
                    ToggleVisualActivation(_chargeViscosityDescriptor.MidViscositySelectable, false);
                    ToggleVisualActivation(_chargeViscosityDescriptor.LowViscositySelectable, false);
                }
                else if (obj == _chargeViscosityDescriptor.MidViscositySelectable)
                {
                    ToggleVisualActivation(_chargeViscosityDescriptor.HighViscositySelectable, false);
                    ToggleVisualActivation(_chargeViscosityDescriptor.MidViscositySelectable, true);
                    ToggleVisualActivation(_chargeViscosityDescriptor.LowViscositySelectable, false);
                }
                else if (obj == _chargeViscosityDescriptor.LowViscositySelectable)
                {
                    ToggleVisualActivation(_chargeViscosityDescriptor.HighViscositySelectable, false);
                    ToggleVisualActivation(_chargeViscosityDescriptor.MidViscositySelectable, false);
                    ToggleVisualActivation(_chargeViscosityDescriptor.LowViscositySelectable, true);
                }
            }
        }
    }
}
