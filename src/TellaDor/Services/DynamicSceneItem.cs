using UnityEngine;
using VehicleDynamics;

namespace TellaDor.Services
{
    /// <summary>
    /// A scene element the vehicles move: it gets a rigidbody and stays still until the main
    /// vehicle is near.
    /// </summary>
    public class DynamicSceneItem : MonoBehaviour
    {
        public float wakeDistance = 5f;
        private IVehicleService _vehicleService;
        private Rigidbody _rigidbody;

        public void Init(IVehicleService vehicleService)
        {
            _vehicleService = vehicleService;
            _rigidbody = GetComponent<Rigidbody>() ?? gameObject.AddComponent<Rigidbody>();
            _rigidbody.isKinematic = true;
        }

        private void Update()
        {
            if (_rigidbody != null && _vehicleService?.MainVehicle != null)
            {
                _rigidbody.isKinematic = Vector3.Distance(transform.position, _vehicleService.MainVehicle.Model3D.transform.position) > wakeDistance;
            }
        }
    }
}
