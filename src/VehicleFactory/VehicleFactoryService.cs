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

        IVehicleFactory[] TrailerFactories { get; }
    }

    public interface IVehicleFactory
    {
        /// <summary>
        /// A new copy of the vehicle's lights, or null when it has none.
        /// </summary>
        VehicleLightsDescriptor InstantiateLights();
    }

    /// <summary>
    /// The factories of the main vehicle named by VEHICLE_TYPE, whose lights are the prefab
    /// "Vehicles/&lt;VEHICLE_TYPE&gt;Lights", and of its trailers.
    /// </summary>
    public class VehicleFactoryService : IVehicleFactoryService, IVehicleFactory
    {
        [Inject] private IContextService _context;

        public IVehicleFactory MotorVehicleFactory => this;

        public IVehicleFactory[] TrailerFactories { get; } = new IVehicleFactory[0];

        public VehicleLightsDescriptor InstantiateLights()
        {
            _context.ModifiedExerciseParameteres.TryGetValue(VehicleService.VehicleTypeParam, out var type);
            var prefab = Resources.Load<GameObject>("Vehicles/" + type + "Lights");
            return ObjectUtil.IsNull(prefab) ? null : Object.Instantiate(prefab).GetComponent<VehicleLightsDescriptor>();
        }
    }
}
