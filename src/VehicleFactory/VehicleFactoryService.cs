using TellaDor.Services;
using UnityEngine;
using Zenject;

namespace VehicleFactory
{
    /// <summary>
    /// Builds the parts of the exercise's vehicles that are made apart from their model.
    /// </summary>
    public interface IVehicleFactoryService
    {
        IVehicleFactory MotorVehicleFactory { get; }

        IVehicleFactory UserVehicleFactory { get; }

        IVehicleFactory[] TrailerFactories { get; }
    }

    public interface IVehicleFactory
    {
        /// <summary>
        /// A new copy of the vehicle's lights, or null when it has none.
        /// </summary>
        VehicleLightsDescriptor InstantiateLights();

        /// <summary>
        /// A new copy of the vehicle's external camera pivots.
        /// </summary>
        GameObject IntantiateExternalCameraPivots();
    }

    /// <summary>
    /// The factories of the main vehicle named by VEHICLE_TYPE, whose lights are the prefab
    /// "Vehicles/&lt;VEHICLE_TYPE&gt;Lights", its external camera pivots "Vehicles/&lt;VEHICLE_TYPE&gt;ExternalCameras", and of its trailers.
    /// </summary>
    public class VehicleFactoryService : IVehicleFactoryService, IVehicleFactory
    {
        [Inject] private IContextService _context;

        public IVehicleFactory MotorVehicleFactory => this;

        public IVehicleFactory UserVehicleFactory => this;

        public IVehicleFactory[] TrailerFactories { get; } = new IVehicleFactory[0];

        public VehicleLightsDescriptor InstantiateLights()
        {
            var lights = Instantiate("Lights");
            return ObjectUtil.IsNull(lights) ? null : lights.GetComponent<VehicleLightsDescriptor>();
        }

        public GameObject IntantiateExternalCameraPivots()
        {
            return Instantiate("ExternalCameras");
        }

        private GameObject Instantiate(string part)
        {
            _context.ModifiedExerciseParameteres.TryGetValue(VehicleService.VehicleTypeParam, out var type);
            var prefab = Resources.Load<GameObject>("Vehicles/" + type + part);
            return ObjectUtil.IsNull(prefab) ? null : Object.Instantiate(prefab);
        }
    }
}
