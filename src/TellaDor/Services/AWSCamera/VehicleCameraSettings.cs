using System.Collections.Generic;
using TellaDor.Services.AWSCamera;
using UnityEngine;
/// <summary>
/// The camera settings and behaviours of a vehicle, or the scene's defaults.
/// </summary>
public class VehicleCameraSettings : ScriptableObject
{
    public List<LogicCameraSetting> CameraSettings = new List<LogicCameraSetting>();
    public List<AbstractCameraBehaviourData> BehaviourData = new List<AbstractCameraBehaviourData>();
}
