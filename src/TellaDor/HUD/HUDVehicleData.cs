using UnityEngine;

namespace TellaDor.HUD
{
    /// <summary>
    /// The HUD settings a vehicle type brings: the monitor its fork mini camera shows on, its panels
    /// and the instructor's telemetry panel of it.
    /// </summary>
    public class HUDVehicleData : ScriptableObject
    {
        public int ForkMiniCameraMonitorIndex;
        /// <summary>
        /// Gearbox positions per shown gear (2 on a split gearbox: a short and a long half).
        /// </summary>
        public int multiplier = 1;
        /// <summary>
        /// Whether the gearbox's first positions are a low gear, shown as "L".
        /// </summary>
        public bool logear;
        /// <summary>
        /// The fuel and heat needles stay within their scales.
        /// </summary>
        public bool keepGasolineAngleInBounds;
        public bool keepHeatAngleInBounds;
        public GameObject AdditionalIGPanel;
        public GameObject instructorEventsPanel;
        public GameObject InGameScreenVR;
        public GameObject vehicleDashboard;
        public GameObject vehicleDashboardVR;
        public GameObject pivotDashboardVR;
        public GameObject telemetryPanel;
    }
}
