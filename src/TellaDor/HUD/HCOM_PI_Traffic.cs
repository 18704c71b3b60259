using TellaDor.Configuration;
using TellaDor.Services;
using Zenject;
using System.Linq;

namespace TellaDor.HUD
{
    /// <summary>
    /// HUD Component used to check which traffic entities are available (by scene)
    /// </summary>
    public class HCOM_PI_Traffic : InstructorHComponent
    {
        /// <summary>
        /// Configuration service Zenject import
        /// </summary>
        [Inject] private IConfiguration _configuration;

        /// <summary>
        /// Context service Zenject import
        /// </summary>
        [Inject] private IContextService _contextService;

        /// <summary>
        /// Traffic HUD descriptor reference created on InitializeComponent
        /// </summary>
        private HDES_PI_Traffic trafficDescriptor;

        /// <summary>
        /// Stays false when no scenario is set, which hides the train option.
        /// </summary>
        private bool _trainRailAvailable = false;
        
        /// <summary>
        /// Sets the availability from the product model.
        /// </summary>
        protected override void CheckCategoryAvailability()
        {
            // A product-level switch; the scenario may still turn it off in
            // CheckAvailabilityByScenery.
            Available = _configuration.ProductModel.ProductEnableEntitiesCrossing;
        }

        /// <summary>
        /// Sets the available from the component before ShowComponent is called.
        /// </summary>
        /// <param name="screen"></param>
        /// <param name="descriptor"></param>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);
            trafficDescriptor = (HDES_PI_Traffic) descriptor;

            if (!Available)
            {
                return;
            }


            CheckAvailabilityByScenery();
        }

        /// <summary>
        /// Hides the train option when the scenario has no train rail.
        /// </summary>
        /// <param name="screenData">Parameter not used in this HUD component</param>
        public override void ShowComponent(object screenData)
        {
            base.ShowComponent(screenData);
            if (!_trainRailAvailable)
            {
                // Hides the whole row by deactivating the parent of the train control.
                trafficDescriptor.TrainSelectable.transform.parent.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Reads the train rail and crossing entities availability of the current scenario.
        /// </summary>
        private void CheckAvailabilityByScenery()
        {
            string scene = string.Empty;

            if (_contextService.OriginalExerciseParameteres.TryGetValue("SCENARIO", out scene))
            {
                // First throws when the scenario has no matching entry in the scenario parameter.
                ExerciseParamValue exerciseParamValueByScenario = _configuration.OriginalSimParametersDB.GetParamByID("SCENARIO").Values.First(x => x.Value.Equals(scene));

                _trainRailAvailable = exerciseParamValueByScenario.HasTrainRail.Equals("1");
                // Overrides the product-level availability with the scenario's crossing entities
                // flag.
                Available = exerciseParamValueByScenario.HasCrossingEntities.Equals("1");
            }
        }
    }
}
