/*
 * Lets the instructor pick a load position on three independent axes: longitudinal (front, center,
 * back), lateral (left, center, right) and vertical (top, uniform, bottom). Each axis is a group
 * of three buttons, and after a pick exactly one button in that group is lit. InitializeComponent
 * casts the descriptor and presets the groups from the exercise's original parameters.
 * ShowComponent then subscribes OnClickPIButton to the HCOM_PI_Value on each of the nine buttons,
 * and OnDisable removes those same subscriptions. Both steps are skipped when Available is false,
 * and the class itself only changes the buttons' visual state.
 */
using Michsky.MUIP;
using System;
using UnityEngine;
using Zenject;

namespace TellaDor.HUD
{
    public class HCOM_PI_ChargePosition : InstructorHComponent
    {
        /// <summary>
        /// Set by InitializeComponent; ShowComponent, OnDisable and the click handler all
        /// dereference it, so InitializeComponent must run before any of them.
        /// </summary>
        private HDES_PI_ChargePosition chargePositionDescriptor;

        /// <summary>
        /// Supplies OriginalExerciseParameteres, read once in InitializeComponent to preset the
        /// three groups.
        /// </summary>
        [Inject]
        private TellaDor.Services.IContextService _contextService;

        /// <summary>
        /// Queried only by CheckCategoryAvailability to decide whether this category is offered.
        /// </summary>
        [Inject]
        VehicleDynamics.IVehicleService _vehicleService;

        /// <summary>
        /// Receives the Selectable that raised HCOM_PI_Value.OnClickPIButton and compares it by
        /// reference against the nine descriptor buttons. The first match lights that button and
        /// dims the other two of its own axis, leaving the other axes as they were. A Selectable
        /// matching none of them changes nothing.
        /// </summary>
        private void OnClickPIButton(UnityEngine.UI.Selectable obj)
        {
            if (ObjectUtil.IsNotNull(obj))
            {
                // Example: clicking the back button while front is lit reaches the third branch,
                // turning front and center off and back on, while a lit lateral or vertical choice
                // stays lit.
                if (obj == chargePositionDescriptor.LongitudinalChargeFrontalButton)
                {
                    ToggleVisualActivation(chargePositionDescriptor.LongitudinalChargeFrontalButton, true);
                    ToggleVisualActivation(chargePositionDescriptor.LongitudinalChargeCenterButton, false);
                    ToggleVisualActivation(chargePositionDescriptor.LongitudinalChargeBackButton, false);
                }
                else if (obj == chargePositionDescriptor.LongitudinalChargeCenterButton)
                {
                    ToggleVisualActivation(chargePositionDescriptor.LongitudinalChargeFrontalButton, false);
                    ToggleVisualActivation(chargePositionDescriptor.LongitudinalChargeCenterButton, true);
                    ToggleVisualActivation(chargePositionDescriptor.LongitudinalChargeBackButton, false);
                }
                else if (obj == chargePositionDescriptor.LongitudinalChargeBackButton)
                {
                    ToggleVisualActivation(chargePositionDescriptor.LongitudinalChargeFrontalButton, false);
                    ToggleVisualActivation(chargePositionDescriptor.LongitudinalChargeCenterButton, false);
                    ToggleVisualActivation(chargePositionDescriptor.LongitudinalChargeBackButton, true);
                }
                else if (obj == chargePositionDescriptor.LateralChargeLeftButton)
                {
                    ToggleVisualActivation(chargePositionDescriptor.LateralChargeLeftButton, true);
                    ToggleVisualActivation(chargePositionDescriptor.LateralChargeCenterButton, false);
                    ToggleVisualActivation(chargePositionDescriptor.LateralChargeRightButton, false);
                }
                else if (obj == chargePositionDescriptor.LateralChargeCenterButton)
                {
                    ToggleVisualActivation(chargePositionDescriptor.LateralChargeLeftButton, false);
                    ToggleVisualActivation(chargePositionDescriptor.LateralChargeCenterButton, true);
                    ToggleVisualActivation(chargePositionDescriptor.LateralChargeRightButton, false);
                }
                else if (obj == chargePositionDescriptor.LateralChargeRightButton)
                {
                    ToggleVisualActivation(chargePositionDescriptor.LateralChargeLeftButton, false);
                    ToggleVisualActivation(chargePositionDescriptor.LateralChargeCenterButton, false);
                    ToggleVisualActivation(chargePositionDescriptor.LateralChargeRightButton, true);
                }
                else if (obj == chargePositionDescriptor.VerticalChargeTopButton)
                {
                    ToggleVisualActivation(chargePositionDescriptor.VerticalChargeTopButton, true);
                    ToggleVisualActivation(chargePositionDescriptor.VerticalChargeUniformButton, false);
                    ToggleVisualActivation(chargePositionDescriptor.VerticalChargeBottomButton, false);
                }
                else if (obj == chargePositionDescriptor.VerticalChargeUniformButton)
                {
                    ToggleVisualActivation(chargePositionDescriptor.VerticalChargeTopButton, false);
                    ToggleVisualActivation(chargePositionDescriptor.VerticalChargeUniformButton, true);
                    ToggleVisualActivation(chargePositionDescriptor.VerticalChargeBottomButton, false);
                }
                else if (obj == chargePositionDescriptor.VerticalChargeBottomButton)
                {
                    ToggleVisualActivation(chargePositionDescriptor.VerticalChargeTopButton, false);
                    ToggleVisualActivation(chargePositionDescriptor.VerticalChargeUniformButton, false);
                    ToggleVisualActivation(chargePositionDescriptor.VerticalChargeBottomButton, true);
                }
            }
        }

        public override void ShowComponent(object screenData)
        {
            // Base show logic runs before the Available test, so it happens even when the category
            // is unavailable.
            base.ShowComponent(screenData);

            // When the category is unavailable no button gets a handler, matching the early return
            // in OnDisable.
            if (!Available)
                return;

            // Each += here has a matching -= in OnDisable on the same button; if either list
            // changes, the other must change with it, or clicks keep reaching this component after
            // it is disabled.
            chargePositionDescriptor.LongitudinalChargeFrontalButton.GetComponent<HCOM_PI_Value>().OnClickPIButton += OnClickPIButton;
            chargePositionDescriptor.LongitudinalChargeCenterButton.GetComponent<HCOM_PI_Value>().OnClickPIButton += OnClickPIButton;
            chargePositionDescriptor.LongitudinalChargeBackButton.GetComponent<HCOM_PI_Value>().OnClickPIButton += OnClickPIButton;

            chargePositionDescriptor.LateralChargeRightButton.GetComponent<HCOM_PI_Value>().OnClickPIButton += OnClickPIButton;
            chargePositionDescriptor.LateralChargeCenterButton.GetComponent<HCOM_PI_Value>().OnClickPIButton += OnClickPIButton;
            chargePositionDescriptor.LateralChargeLeftButton.GetComponent<HCOM_PI_Value>().OnClickPIButton += OnClickPIButton;

            chargePositionDescriptor.VerticalChargeTopButton.GetComponent<HCOM_PI_Value>().OnClickPIButton += OnClickPIButton;
            chargePositionDescriptor.VerticalChargeUniformButton.GetComponent<HCOM_PI_Value>().OnClickPIButton += OnClickPIButton;
            chargePositionDescriptor.VerticalChargeBottomButton.GetComponent<HCOM_PI_Value>().OnClickPIButton += OnClickPIButton;
        }

        /// <summary>
        /// Reads up to three parameters: POSITION_CHARGE (FRONT, MIDDLE, BACK), LAT_POSITION_CHARGE
        /// (LEFT, MIDDLE, RIGHT) and VERT_POSITION_CHARGE (TOP, UNIFORM, BOTTOM). For each one it
        /// lights the matching button of its axis and dims the other two. A missing key, or a value
        /// outside its list (matching is exact and case-sensitive), leaves that axis untouched. For
        /// example, POSITION_CHARGE "BACK" with no lateral key lights only the back button and
        /// leaves the lateral buttons as they were.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);

            chargePositionDescriptor = (HDES_PI_ChargePosition)descriptor;

            string positionParam = String.Empty;

            if (_contextService.OriginalExerciseParameteres.TryGetValue("POSITION_CHARGE", out positionParam))
            {
                switch (positionParam)
                {
                    case "FRONT":
                        ToggleVisualActivation(chargePositionDescriptor.LongitudinalChargeFrontalButton, true);
                        ToggleVisualActivation(chargePositionDescriptor.LongitudinalChargeCenterButton, false);
                        ToggleVisualActivation(chargePositionDescriptor.LongitudinalChargeBackButton, false);
                        break;
                    case "MIDDLE":
                        ToggleVisualActivation(chargePositionDescriptor.LongitudinalChargeFrontalButton, false);
                        ToggleVisualActivation(chargePositionDescriptor.LongitudinalChargeCenterButton, true);
                        ToggleVisualActivation(chargePositionDescriptor.LongitudinalChargeBackButton, false);
                        break;
                    case "BACK":
                        ToggleVisualActivation(chargePositionDescriptor.LongitudinalChargeFrontalButton, false);
                        ToggleVisualActivation(chargePositionDescriptor.LongitudinalChargeCenterButton, false);
                        ToggleVisualActivation(chargePositionDescriptor.LongitudinalChargeBackButton, true);
                        break;
                    default:
                        break;
                }
            }

            if (_contextService.OriginalExerciseParameteres.TryGetValue("LAT_POSITION_CHARGE", out positionParam))
            {
                switch (positionParam)
                {
                    case "LEFT":
                        ToggleVisualActivation(chargePositionDescriptor.LateralChargeLeftButton, true);
                        ToggleVisualActivation(chargePositionDescriptor.LateralChargeCenterButton, false);
                        ToggleVisualActivation(chargePositionDescriptor.LateralChargeRightButton, false);
                        break;
                    case "MIDDLE":
                        ToggleVisualActivation(chargePositionDescriptor.LateralChargeLeftButton, false);
                        ToggleVisualActivation(chargePositionDescriptor.LateralChargeCenterButton, true);
                        ToggleVisualActivation(chargePositionDescriptor.LateralChargeRightButton, false);
                        break;
                    case "RIGHT":
                        ToggleVisualActivation(chargePositionDescriptor.LateralChargeLeftButton, false);
                        ToggleVisualActivation(chargePositionDescriptor.LateralChargeCenterButton, false);
                        ToggleVisualActivation(chargePositionDescriptor.LateralChargeRightButton, true);
                        break;
                    default:
                        break;
                }
            }

            if (_contextService.OriginalExerciseParameteres.TryGetValue("VERT_POSITION_CHARGE", out positionParam))
            {
                switch (positionParam)
                {
                    case "TOP":
                        ToggleVisualActivation(chargePositionDescriptor.VerticalChargeTopButton, true);
                        ToggleVisualActivation(chargePositionDescriptor.VerticalChargeUniformButton, false);
                        ToggleVisualActivation(chargePositionDescriptor.VerticalChargeBottomButton, false);
                        break;
                    case "UNIFORM":
                        ToggleVisualActivation(chargePositionDescriptor.VerticalChargeTopButton, false);
                        ToggleVisualActivation(chargePositionDescriptor.VerticalChargeUniformButton, true);
                        ToggleVisualActivation(chargePositionDescriptor.VerticalChargeBottomButton, false);
                        break;
                    case "BOTTOM":
                        ToggleVisualActivation(chargePositionDescriptor.VerticalChargeTopButton, false);
                        ToggleVisualActivation(chargePositionDescriptor.VerticalChargeUniformButton, false);
                        ToggleVisualActivation(chargePositionDescriptor.VerticalChargeBottomButton, true);
                        break;
                    default:
                        break;
                }
            }
        }

        protected override void CheckCategoryAvailability()
        {
            // Available is true only when the vehicle's static info reports AllowableLoad; it
            // gates both subscribing in ShowComponent and unsubscribing in OnDisable.
            Available = _vehicleService.RemoteStaticInfo.AllowableLoad();
        }

        private void OnDisable()
        {
            // Mirrors the guard in ShowComponent so that only subscriptions that were made get
            // removed.
            if (!Available)
                return;

            // Same nine buttons as in ShowComponent, each removing the handler it was given there.
            chargePositionDescriptor.LongitudinalChargeFrontalButton.GetComponent<HCOM_PI_Value>().OnClickPIButton -= OnClickPIButton;
            chargePositionDescriptor.LongitudinalChargeCenterButton.GetComponent<HCOM_PI_Value>().OnClickPIButton -= OnClickPIButton;
            chargePositionDescriptor.LongitudinalChargeBackButton.GetComponent<HCOM_PI_Value>().OnClickPIButton -= OnClickPIButton;

            chargePositionDescriptor.LateralChargeRightButton.GetComponent<HCOM_PI_Value>().OnClickPIButton -= OnClickPIButton;
            chargePositionDescriptor.LateralChargeCenterButton.GetComponent<HCOM_PI_Value>().OnClickPIButton -= OnClickPIButton;
            chargePositionDescriptor.LateralChargeLeftButton.GetComponent<HCOM_PI_Value>().OnClickPIButton -= OnClickPIButton;

            chargePositionDescriptor.VerticalChargeTopButton.GetComponent<HCOM_PI_Value>().OnClickPIButton -= OnClickPIButton;
            chargePositionDescriptor.VerticalChargeUniformButton.GetComponent<HCOM_PI_Value>().OnClickPIButton -= OnClickPIButton;
            chargePositionDescriptor.VerticalChargeBottomButton.GetComponent<HCOM_PI_Value>().OnClickPIButton -= OnClickPIButton;
        }
    }
}
