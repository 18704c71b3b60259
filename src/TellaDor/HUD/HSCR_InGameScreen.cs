/*
 * In-game HUD screen that runs the normal descriptor-driven setup, then adds an extra panel named
 * in the vehicle's static HUD data and routes messages to specific panels. ShowScreen loads that
 * panel from Resources by the prefab's name, parents it under the screen and sets it up through
 * ShowScreenChildInstance. Messages are dispatched by type: IndicationMessageData goes to the
 * indications panel, PedalIndicationMessageData to the pedal indications panel, and any other type
 * is ignored. The serialized _VRScreen flag decides whether the canvas is bound to the VR HUD
 * camera.
 */
namespace TellaDor.HUD {
	using TellaDor.Services;
	using UnityEngine;
	using VehicleDynamics;
	using Zenject;
    using TellaDor.Services.VR;

    public class HSCR_InGameScreen : AbstractHScreen , ICanShowMessages {

		#region Global variables

		/// <summary>
		/// Vehichle svice for get information about vehicle
		/// </summary>
		[Inject] VehicleDynamics.IVehicleService vehicleService;
        [Inject] IGlobalVRService _globalVrService;

        [SerializeField] private bool _VRScreen;

        public override bool IsVRScreen { get { return _VRScreen; } }

        #endregion

        public override bool MustShowMonitorBackground() { return false; }

        public override string GetMaterialBackgroundName() { return "mat_background_lines"; }

        #region Public Functions


        public override void InitializeScreen()
		{
			base.InitializeScreen();
		}

		public override void ShowScreen(object screenData)
		{
			base.ShowScreen(screenData);
            GameObject additionalIGPanel = vehicleService.StaticInfo.HudData.AdditionalIGPanel;

			if (additionalIGPanel != null)
			{
				// Zenject loads the resource by name, so a resource with the same name as the
				// referenced prefab must exist; the referenced object itself is not instantiated.
				GameObject additionalIGPanel3DGO = container.InstantiatePrefabResource(additionalIGPanel.name);
				additionalIGPanel3DGO.transform.parent = transform;

				ShowScreenChildInstance(additionalIGPanel3DGO);
			}
		}
        #region Spawn
        private void SpawnInGameScreens(out GameObject inGameScreen, out GameObject inGameScreenVR)
        {
            inGameScreen = null;
            inGameScreenVR = null;

            var screensToBeSpawned = SelectInGameScreensToInstantiate();

            if ((screensToBeSpawned & (int)ScreensFlags.IngameScreen3D) == (int)ScreensFlags.IngameScreen3D)
            {
                inGameScreen = container.InstantiatePrefabResource("InGameScreen");
            }

            if ((screensToBeSpawned & (int)ScreensFlags.IngameScreenVR) == (int)ScreensFlags.IngameScreenVR && vehicleService.StaticInfo.HudData.InGameScreenVR != null)
            {
                
            }
        }

        private int SelectInGameScreensToInstantiate()
        {
            return (int)ScreensFlags.IngameScreen3D | (int)ScreensFlags.IngameScreenVR;
        }
        #endregion
        #endregion

        public void ShowMessage()
        {
            // The parameterless and string overloads both become an IndicationMessageData with an
            // empty second argument.
            ShowMessage(string.Empty);
        }

        public void ShowMessage(string message)
        {
            ShowMessage(new IndicationMessageData(message, string.Empty));
        }

        public void ShowMessage(IHUDMessage message)
        {
            // The indications panel is searched without includeInactive, so only an active one is
            // found. The pedal panel is searched with includeInactive true and is found even when
            // inactive.
            if (message is IndicationMessageData)
                GetComponentInChildren<HCOM_IG_IndicationsPanel>().ShowMessage(message);
            else if(message is PedalIndicationMessageData)
                GetComponentInChildren<HCOM_PedalIndicationPanel>(true).ShowMessage(message);
        }

        public void HideMessage()
        {
            // Clears only the indications panel; the pedal panel is untouched.
            GetComponentInChildren<HCOM_IG_IndicationsPanel>().HideMessage();
        }

        public void HideMessage(IHUDMessage message)
        {
            if (message is IndicationMessageData)
                GetComponentInChildren<HCOM_IG_IndicationsPanel>().HideMessage(message);
            else if (message is PedalIndicationMessageData)
                GetComponentInChildren<HCOM_PedalIndicationPanel>(true).HideMessage(message);
        }
    }
}
