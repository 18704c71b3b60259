/*
 * Screen that builds its content from a prefab at show time and sits on the monitor index given by
 * the vehicle's HUD data. When the GUI service reports VR as active, ShowScreen destroys this
 * screen component, leaving the GameObject in place, and creates nothing. Otherwise the prefab is
 * instantiated through the Zenject container, parented under the screen and set up by
 * ShowScreenChildInstance.
 */
using TellaDor.Services;
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.HUD
{
    public class HSCR_ForkMiniCameraDashboard : AbstractHScreen
    {     
        // ----------------------------------------         

        [Inject] private IVehicleService _vehicleService;

        // ----------------------------------------                 
        
        [SerializeField] private bool _isVrScreen;

        public override bool IsVRScreen { get { return _isVrScreen; } }

        [SerializeField] private GameObject _forkPanelPrefab;

        // ----------------------------------------                 

        public override bool MustShowMonitorBackground () { return false; }

        public override string GetMaterialBackgroundName () { return "mat_background"; }        

        public override int GetMonitorIndexForThisScreen()
        {
            return _vehicleService.StaticInfo.HudData.ForkMiniCameraMonitorIndex;
        }        

        
        public override void ShowScreen(object screenData)
        {
            if (_GUIService.IsVRActive)
            {
                Destroy(this);
                return;
            }

            GameObject go = container.InstantiatePrefab(_forkPanelPrefab);            
            go.transform.parent = transform;

            // base.ShowScreen is not called, so descriptors collected by InitializeScreen get no
            // handler components here.
            ShowScreenChildInstance(go);
        }
    }
}
