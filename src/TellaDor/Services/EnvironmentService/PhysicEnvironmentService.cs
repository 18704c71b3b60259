using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.EnvironmentService
{
    /// <summary>
    /// The physical side of the environment: the ground material manager that the main vehicle's
    /// wheels look their ground up in, created once the vehicle is ready.
    /// </summary>
    public class PhysicEnvironmentService : MonoBehaviour, IInitializable
    {
        public class GroundFactory : PlaceholderFactory<ExtendedGroundMaterialManager>
        {
        }

        [Inject]
        private GroundFactory _groundFactory;

        [Inject]
        private IVehicleService _vehicleService;

        public ExtendedGroundMaterialManager GroundMaterialManager { get; private set; }

        public void Initialize()
        {
            _vehicleService.SubscribeVehicleReady(OnVehicleReady);
        }

        private void OnVehicleReady()
        {
            if (ObjectUtil.IsNull(GroundMaterialManager))
            {
                GroundMaterialManager = _groundFactory.Create();
                GroundMaterialManager.transform.SetParent(transform, false);
            }
            _vehicleService.MainVehicle.Dynamics.VehicleBase.groundMaterialManager = GroundMaterialManager;
        }
    }
}
