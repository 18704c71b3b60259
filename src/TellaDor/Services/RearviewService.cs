using System.Linq;
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services
{
    /// <summary>
    /// The cameras of the main vehicle's rear-view mirrors.
    /// </summary>
    public interface IRearviewService
    {
        Camera[] GetRearviewCameras();
    }

    public class RearviewService : IRearviewService
    {
        [Inject]
        private IVehicleService _vehicleService = default;

        public Camera[] GetRearviewCameras()
        {
            return _vehicleService.MainVehicle.Model3D.GetComponentsInChildren<Camera>(true).Where(c => c.name.Contains("Rearview")).ToArray();
        }
    }
}
