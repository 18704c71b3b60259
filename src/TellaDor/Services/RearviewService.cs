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
            return _vehicleService.MainVehicle.Model3D.GetComponentsInChildren<RearviewCameras>(true).Select(r => r.GetComponent<Camera>()).ToArray();
        }
    }

    /// <summary>
    /// Marks a rear-view mirror's camera.
    /// </summary>
    [RequireComponent(typeof(Camera))]
    public class RearviewCameras : MonoBehaviour
    {
    }
}
