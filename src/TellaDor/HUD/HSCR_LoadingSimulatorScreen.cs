/*
 * Loading screen that reports progress in a text label and a scrollbar. PostInject, run by
 * Zenject, subscribes to the bundle service so the name of each bundle being loaded is shown.
 * ShowScreen, when given GlobalOrchestratorScreenData, subscribes to the orchestrator's load
 * progress, which drives the scrollbar and label. OnDisable removes both handlers.
 */
namespace TellaDor.HUD {
	using UnityEngine;
	using UnityEngine.UI;
    using TellaDor.Services;
	using Zenject;

	public class HSCR_LoadingSimulatorScreen : AbstractHScreen {
        
		public Scrollbar progressBar;
        public Text labelInformation;
        GlobalOrchestratorFromList _orchestrator;

        [Inject]
        private void PostInject (ILocalizationService localization, IBundleService bundleService)
        {
            _bundleService = bundleService;
            _bundleService.OnLoadingBundle += new LoadingBundle(_bundleService_OnLoadingBundle);
        }
        
        IBundleService _bundleService;
        private void _bundleService_OnLoadingBundle(string bundleName)
        {
            labelInformation.text = "Bundle : " + bundleName;
        }

        private void HandleOnLoadProgress(string message, float progress)
        {
            if (progressBar.IsNotNull())
            {
                // Scrollbar size is clamped to 0..1, so progress is used as a fraction; the label
                // is only updated when the scrollbar is assigned.
                progressBar.size = progress;
                labelInformation.text = message;
            }
        }

        void OnDisable ()
        {
            if (_orchestrator.IsNotNull())
                _orchestrator.OnLoadProgress -= HandleOnLoadProgress;

            if (_bundleService.IsNotNull())
                _bundleService.OnLoadingBundle -= _bundleService_OnLoadingBundle;
        }

        public override void ShowScreen (object screenData)
        {
            base.ShowScreen (screenData);

            var data = screenData as GlobalOrchestratorScreenData;
            if (data.IsNotNull())
            {
                _orchestrator = data.GlobalOrchestrator;
                _orchestrator.OnLoadProgress += HandleOnLoadProgress;
            }
        }

        public bool ShowMonitorBackground = false;

        public override bool MustShowMonitorBackground()
        {
            return ShowMonitorBackground;
        }

        public override string GetMaterialBackgroundName() { return "mat_background"; }
    }   
}
