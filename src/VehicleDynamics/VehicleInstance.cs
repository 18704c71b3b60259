using Perception;
using TellaDor.HUD;
using TellaDor.Services.AWSCamera;
using TellaDor.Services.Infraction;
using TellaDor.Services.Statistics;
using UnityEngine;
using VehicleDynamics.Breakdown;

namespace VehicleDynamics
{
    /// <summary>
    /// The root of a vehicle prefab: its dynamics, its model and the filters of its vehicle type.
    /// </summary>
    public partial class VehicleInstance : MonoBehaviour, IVehicleInstance, IStaticInfo
    {
        public HUDVehicleData hudData;
        public StatisticsFilter statisticsFilter;
        public InfractionFilter infractionFilter;
        public VehicleCameraSettings cameraSettings;
        public bool isBus;

        public string Id => name;

        public IVehicle Dynamics => GetComponent<IVehicle>();

        public GameObject Model3D => gameObject;

        public HUDVehicleData HudData => hudData;

        public IVehiclePerceptionController PerceptionController => GetComponent<IVehiclePerceptionController>();

        public StatisticsFilter StatisticsFilter => statisticsFilter;

        public InfractionFilter InfractionFilter => infractionFilter;

        public VehicleCameraSettings CameraSettings => cameraSettings;

        public bool IsBus() => isBus;

        public IBreakdownController BreakdownController => GetComponent<IBreakdownController>();

        public void AddChild(Transform child)
        {
            child.SetParent(transform, false);
        }

        public T GetComponentInVehicle<T>()
        {
            return GetComponentInChildren<T>(true);
        }
    }
}
