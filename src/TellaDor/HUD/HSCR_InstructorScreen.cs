/*
 * Instructor screen on monitor 2 whose content depends on the remote vehicle. InitializeScreen
 * builds the panel at once when vehicleService already has a RemoteMotorVehicle. Otherwise it
 * subscribes to OnRemoteVehicle and builds the panel on the first event, unsubscribing right away
 * so later events do not reach it. ShowScreen only stores the screen data, so no descriptors
 * collected by InitializeScreen become components.
 */
namespace TellaDor.HUD {

	using System.Collections.Generic;
	using UnityEngine;
	using VehicleDynamics;
	using Zenject;

	public class HSCR_InstructorScreen : AbstractHScreen {

		[Inject] protected VehicleDynamics.IVehicleService vehicleService;

		/// <summary>
		/// Set once the panel has been built, so later ShowPanel calls create no second panel.
		/// </summary>
		private bool enabledPanel = false;

		#region Public Functions

		public override int GetMonitorIndexForThisScreen()
		{
			return 2;
		}

		public override bool MustShowMonitorBackground() { return false; }

		public override string GetMaterialBackgroundName() { return "mat_background_lines"; }

		public override void InitializeScreen()
		{
			base.InitializeScreen();

			if (vehicleService.RemoteMotorVehicle == null)
			{
				vehicleService.OnRemoteVehicle += OnRemoteVehicle;
			}
			else {
				ShowPanel ();
			}
		}

		private void OnRemoteVehicle (){
			vehicleService.OnRemoteVehicle -= OnRemoteVehicle;
			ShowPanel ();
		}

		public override void ShowScreen(object screenData)
		{
			// Components built by ShowPanel receive whatever screenData holds at the moment
			// ShowPanel runs.
			this.screenData = screenData;
		}


		private void ShowPanel (){
			if (!enabledPanel && vehicleService.IsNotNull () && vehicleService.RemoteMotorVehicle.IsNotNull ()) {
				List<AbstractHComponent> instancedComponents = new List<AbstractHComponent> ();

				GameObject instructorEventsPanel = vehicleService.RemoteStaticInfo.HudData.instructorEventsPanel;
				// The panel is loaded from Resources by the referenced prefab's name, then
				// stretched to fill this screen: anchors span 0 to 1, size delta and positions are
				// zeroed and scale is set to 1.
				GameObject instructorEventsPanel3DGO = container.InstantiatePrefabResource (instructorEventsPanel.name);
				instructorEventsPanel3DGO.transform.parent = transform;

				RectTransform rt = instructorEventsPanel3DGO.GetComponent<RectTransform> ();
				rt.anchorMax = Vector2.one;
				rt.anchorMin = Vector2.zero;
				rt.sizeDelta = Vector2.zero;
				rt.localPosition = Vector3.zero;
				rt.localScale = Vector3.one;
				rt.anchoredPosition = Vector2.zero;

				AbstractHComponentDescriptor[] _childComponentsDescriptors = instructorEventsPanel3DGO.GetComponentsInChildren<AbstractHComponentDescriptor> ();

				// Same descriptor-to-handler mapping as ShowScreenChildInstance, without injecting
				// the descriptor objects.
				for (int i = 0; i < _childComponentsDescriptors.Length; i++) {
					AbstractHComponentDescriptor hCOM_Desc = _childComponentsDescriptors[i];
					System.String tipoDesc = hCOM_Desc.GetType ().ToString ();

					string handlerTypes;

					//Use a dictionary to get handler type from descriptor type
					if (DescriptorToComponent.TryGetValue (tipoDesc, out handlerTypes)) {
						var components = handlerTypes.Split (',');

						for (int j = 0; j < components.Length; j++) {
							AbstractHComponent hComponent = (AbstractHComponent)container.InstantiateComponent (System.Type.GetType (components[j].Trim ()), hCOM_Desc.gameObject);
							hComponent.InitializeComponent (this, _childComponentsDescriptors[i]);

							instancedComponents.Add (hComponent);
						}
					} else {
						Debug.LogError ("Handler doesn't exists for descriptor [" + tipoDesc + "]");
					}
				}

				foreach (AbstractHComponent comp in instancedComponents)
					comp.ShowComponent (screenData);
				
				enabledPanel = true;	
			}
		}

		public override void HideScreen()
		{
			base.HideScreen();
		}

		#endregion
	}
}
