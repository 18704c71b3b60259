/*
 * Returns the Camera on each RearviewCameras component under the main vehicle's 3D model, inactive
 * ones included, and searches again on every call.
 */
using System.Linq;
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services
{
    public class RearviewService : IRearviewService
    {
        [Inject]
        private IVehicleService _vehicleService = default;

        public Camera[] GetRearviewCameras()
        {
            return _vehicleService.MainVehicle.Model3D.GetComponentsInChildren<RearviewCameras>(true).Select(r => r.GetComponent<Camera>()).ToArray();
        }
    }
}
