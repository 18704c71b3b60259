/*
 * Dashboard screen on monitor 0 built from the vehicle's static HUD data. ShowScreen returns early
 * when no vehicleDashboard prefab is set. Otherwise it spawns a pivot under the main vehicle, then
 * the VR or non-VR dashboard prefab as chosen by the global VR service. The descriptors on the
 * dashboard's root object are mapped to handler components on that root and shown. Outside VR the
 * dashboard hangs under this screen; in VR it hangs under the pivot and keeps its prefab local
 * transform.
 */
namespace TellaDor.HUD
{
    using UnityEngine;
    using TellaDor.Services.VR;
    using System.Collections.Generic;
    using VehicleDynamics;
    using Zenject;
    public class HSCR_LiftDashboard : AbstractHScreen
    {
        [Inject] protected IVehicleService vehicleService;
        [Inject] protected IGlobalVRService globalVrService;
 
        public override int GetMonitorIndexForThisScreen()
        {
            return 0;
        }

        public override bool MustShowMonitorBackground() { return false; }

        public override string GetMaterialBackgroundName() { return "mat_background"; }


        public override void InitializeScreen()
        {
            base.InitializeScreen();
        }

        public override void ShowScreen(object screenData)
        {
            List<AbstractHComponent> instancedComponents = new List<AbstractHComponent>();

            if (vehicleService.StaticInfo.HudData.vehicleDashboard == null)
            {
                return;
            }

            GameObject dashboard3DGO = SpawnDashboard ();
            // GetComponents rather than GetComponentsInChildren, so only descriptors on the root
            // object count, and every handler is added to that root.
            AbstractHComponentDescriptor[] descriptors = dashboard3DGO.GetComponents<AbstractHComponentDescriptor>();

            for (int i = 0; i < descriptors.Length; i++)
            {
                var tipoDesc = descriptors[i].GetType().ToString();
                string handlerTypes;

                //Use a dictionary to get handler type from descriptor type
                if (DescriptorToComponent.TryGetValue(tipoDesc, out handlerTypes))
                {
                    var components = handlerTypes.Split(',');

                    for (int j = 0; j < components.Length; j++)
                    {
                        AbstractHComponent hComponent = (AbstractHComponent)container.InstantiateComponent(System.Type.GetType(components[j].Trim()), dashboard3DGO);
                        hComponent.InitializeComponent(this, descriptors[i]);

                        instancedComponents.Add(hComponent);

                    }
                }
                else
                {
                    Debug.LogError("Handler doesn't exists for descriptor [" + tipoDesc + "]");
                }
            }

            foreach (AbstractHComponent comp in instancedComponents)
            {
                comp.ShowComponent(screenData);
            }
        }

        GameObject SpawnDashboard (){
			// The pivot is spawned before the VR check, so it is created and attached to the main
			// vehicle in both modes.
			GameObject pivot = SpawnPivot ();

			GameObject prefab = globalVrService.IsVR () ? vehicleService.StaticInfo.HudData.vehicleDashboardVR : vehicleService.StaticInfo.HudData.vehicleDashboard;
			GameObject instance = container.InstantiatePrefab (prefab);

            if (!globalVrService.IsVR ()) {
                instance.transform.parent = transform;
            } else {
                SetVRPivot (pivot, instance);
            }

            return instance;
		}

		GameObject SpawnPivot (){
			GameObject prefab = vehicleService.StaticInfo.HudData.pivotDashboardVR;
			GameObject instance = container.InstantiatePrefab (prefab);

			vehicleService.MainVehicle.AddChild (instance.transform);

			return instance;
		}

		/// <summary>
		/// Assigning transform.parent keeps the world pose and changes the local values. The
		/// prefab's local position, rotation and scale are therefore saved first and reapplied, so
		/// a prefab authored at local (0, 1, 0.5) ends up 1 up and 0.5 forward of the pivot.
		/// </summary>
		void SetVRPivot (GameObject vrPivot, GameObject instance){
			Vector3 instanceLocalPosition = instance.transform.localPosition;
			Quaternion instanceLocalRotation = instance.transform.localRotation;
			Vector3 instanceLocalScale = instance.transform.localScale;

			instance.transform.parent = vrPivot.transform;

			instance.transform.localPosition = instanceLocalPosition;
			instance.transform.localRotation = instanceLocalRotation;
			instance.transform.localScale = instanceLocalScale;
		}

        public override void HideScreen()
        {
            base.HideScreen();
        }
    }
}
