using UnityEngine;

namespace TellaDor.HUD
{
    /// <summary>
    /// The HUD settings a vehicle type brings: the monitor its fork mini camera shows on.
    /// </summary>
    public class HUDVehicleData : ScriptableObject
    {
        public int ForkMiniCameraMonitorIndex;
        public GameObject AdditionalIGPanel;
        public GameObject instructorEventsPanel;
        public GameObject InGameScreenVR;
        public GameObject vehicleDashboard;
        public GameObject vehicleDashboardVR;
        public GameObject pivotDashboardVR;
    }
}
