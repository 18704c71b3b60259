using UnityEngine;

namespace TellaDor.Services.AWSCamera
{
    /// <summary>
    /// Settings the product configuration puts in place of the vehicle's; null keeps the vehicle's.
    /// </summary>
    public class LogicCamerasConfigurableSetting : ScriptableObject
    {
        public LogicCameraSetting SimulationCameraSetting;
        public LogicCameraSetting SimulationExternalCameraSetting;
        public LogicCameraSetting VRCameraSetting;
        public LogicCameraSetting PassengerCameraSetting;
    }
}
