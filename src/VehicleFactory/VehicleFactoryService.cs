using TellaDor.Services;
using UnityEngine;
using Zenject;

namespace VehicleFactory
{
    /// <summary>
    /// The factories of the main vehicle named by VEHICLE_TYPE, whose lights are the prefab
    /// "Vehicles/&lt;VEHICLE_TYPE&gt;Lights", its external camera pivots "Vehicles/&lt;VEHICLE_TYPE&gt;ExternalCameras", and of its trailers.
    /// </summary>
    public class VehicleFactoryService : IVehicleFactoryService, IVehicleFactory
    {
        [Inject] private IContextService _context;
        [Inject] private DiContainer _container;

        public IVehicleFactory MotorVehicleFactory => this;

        public IVehicleFactory UserVehicleFactory => this;

        public IVehicleFactory[] TrailerFactories { get; } = new IVehicleFactory[0];

        public VehicleLightsDescriptor InstantiateLights()
        {
            var lights = Instantiate("Lights");
            return ObjectUtil.IsNull(lights) ? null : lights.GetComponent<VehicleLightsDescriptor>();
        }

        /// <summary>
        /// The pivots, injected: they follow the vehicle's graphic on the network.
        /// </summary>
        public GameObject IntantiateExternalCameraPivots()
        {
            var pivots = Instantiate("ExternalCameras");
            if (ObjectUtil.IsNotNull(pivots))
            {
                _container.InjectGameObject(pivots);
            }
            return pivots;
        }

        private GameObject Instantiate(string part)
        {
            _context.ModifiedExerciseParameteres.TryGetValue(VehicleService.VehicleTypeParam, out var type);
            var prefab = Resources.Load<GameObject>("Vehicles/" + type + part);
            return ObjectUtil.IsNull(prefab) ? null : Object.Instantiate(prefab);
        }
    }
}
