/*
 * References for the exercise parameters screen: a description table made of a header label and
 * arrays of row labels and row texts, the selected parameter's title, description, sprites and
 * data button, and the background and separator images. The HudExerciseParameter slots hold one
 * entry per configurable setting, grouped by name suffix into scene, vehicle, advanced vehicle and
 * user settings.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_ExerciseParameters : AbstractHComponentDescriptor
    {
        public Text DescriptionRowHeaderLabel;
        public Text[] DescriptionsRowLabel;
        public Text[] DescriptionsRowText;
        public Text ParamTitle;
        public Text ParamDescription;
        public Image ParamSprite;
        public Image ParamMiniSprite;
        public Image HeadBackground;
        public Image TitleSeparator;
        public Image FootBackground;
        public Image CategoryImage;
        public GameObject ParamDataButton;

        /// <summary>
        /// Scene settings; each slot is a HudExerciseParameter whose image is assigned in the
        /// Inspector.
        /// </summary>
        public HudExerciseParameter SceneInScene;
        public HudExerciseParameter DayTimeInScene;
        public HudExerciseParameter WeatherInScene;
        public HudExerciseParameter WeatherIntensityInScene;
        public HudExerciseParameter SpawnPointInScene;
        public HudExerciseParameter WindIntensityInScene;
        public HudExerciseParameter WindDirectionInScene;
        public HudExerciseParameter SnowThicknessInScene;
        public HudExerciseParameter TrafficIntensityInScene;
        public HudExerciseParameter TimeInScene;
        /// <summary>
        /// Vehicle settings, including three per-axis charge positions next to a combined
        /// ChargePositionInVehicle slot.
        /// </summary>
        public HudExerciseParameter VehicleInVehicle;
        public HudExerciseParameter ChargeTypeInVehicle;
        public HudExerciseParameter ChargeLevelInVehicle;
        public HudExerciseParameter ChargeViscosityInVehicle;
        public HudExerciseParameter LateralChargePositionInVehicle;
        public HudExerciseParameter VerticalChargePositionInVehicle;
        public HudExerciseParameter LongitudinalChargePositionInVehicle;
        public HudExerciseParameter ChargePositionInVehicle;
        public HudExerciseParameter TransmissionTypeInVehicle;
        public HudExerciseParameter AbsInVehicle;
        public HudExerciseParameter AsrInVehicle;
        public HudExerciseParameter EspInVehicle;
        /// <summary>
        /// Slots suffixed InAdvVehicle, followed by chains and inclinometer back under the plain
        /// vehicle suffix.
        /// </summary>
        public HudExerciseParameter SpeedLimiterInAdvVehicle;
        public HudExerciseParameter BrakeAssistantInAdvVehicle;
        public HudExerciseParameter CruiseSpeedInAdvVehicle;
        public HudExerciseParameter BlindSpotInAdvVehicle;
        public HudExerciseParameter ParkingSensorInAdvVehicle;
        public HudExerciseParameter ChainsInVehicle;
        public HudExerciseParameter InclinometerInVehicle;
        public HudExerciseParameter BreathalyzerInUser;
        public HudExerciseParameter TirednessInUser;
    }



    /// <summary>
    /// Serializable, so each slot's fields appear and are saved inline inside the descriptor that
    /// holds it.
    /// </summary>
    [System.Serializable]
    public class HudExerciseParameter
    {
        public Image parameterImage;
        /// <summary>
        /// The value is public but hidden from the Inspector, so Unity still serializes it but it
        /// can't be edited there by hand.
        /// </summary>
        [HideInInspector]
        public TellaDor.Configuration.ExerciseParamValue parameterValue;
    }
}
