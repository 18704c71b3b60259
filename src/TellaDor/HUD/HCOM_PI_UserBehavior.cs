using TellaDor.Configuration;
using TellaDor.Services;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace TellaDor.HUD
{
    /// <summary>
    /// HUD Component to load the params of the consumption coefficient and user alertness level.
    /// </summary>
    public class HCOM_PI_UserBehavior : InstructorHComponent
    {
        private HDES_PI_UserBehavior userBehaviorDescriptor;
        [Inject] private IContextService _contextService;
        [Inject] private IConfiguration _configuration;
        
        /// <summary>
        /// Reads the default parameters configured and set the toggles.
        /// </summary>
        /// <param name="screen"></param>
        /// <param name="descriptor"></param>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);

            userBehaviorDescriptor = (HDES_PI_UserBehavior)descriptor;

            if(!Available)
            {
                return;
            }

            string breathalyzerLevel = string.Empty;

            // With the keyword from the receiving dictionary, sets the button state in case the instructor enter to the instructor view.
            if(_contextService.OriginalExerciseParameteres.TryGetValue("BREATHALYZER_LEVEL", out breathalyzerLevel))
            {
                switch (breathalyzerLevel)
                {
                    case "NONE":
                    (userBehaviorDescriptor.NoneBreathalyzerSelectable as Toggle).isOn = true;
                    break;
                    case "LOW":
                    (userBehaviorDescriptor.LowBreathalyzerSelectable as Toggle).isOn = true;
                    break;
                    case "MEDIUM":
                    (userBehaviorDescriptor.MediumBreathalyzerSelectable as Toggle).isOn = true;
                    break;
                    case "HIGH":
                    (userBehaviorDescriptor.HighBreathalyzerSelectable as Toggle).isOn = true;
                    break;
                    default:
                    break;
                }
            }

            string tirednessLevel = string.Empty;

            if(_contextService.OriginalExerciseParameteres.TryGetValue("TIREDNESS_LEVEL", out tirednessLevel))
            {
                switch (tirednessLevel)
                {
                    case "NONE":
                    (userBehaviorDescriptor.NoneTirednessSelectable as Toggle).isOn = true;
                    break;
                    case "MEDIUM":
                    (userBehaviorDescriptor.MediumTirednessSelectable as Toggle).isOn = true;
                    break;
                    case "HIGH":
                    (userBehaviorDescriptor.HighTirednessSelectable as Toggle).isOn = true;
                    break;
                    default:
                    break;
                }
            }
        }

        /// <summary>
        /// Sets the availability from the product model.
        /// </summary>
        protected override void CheckCategoryAvailability()
        {
            // Both the alcohol and the tiredness options need to be present in the product for
            // this category to show.
            Available = _configuration.ProductModel.ProductHasBreathalyzerLevel && _configuration.ProductModel.ProductHasTirednessLevel;
        }
    }
}
