using System;
using UnityEngine;
using VehicleDynamics;

namespace TellaDor.Services
{
    /// <summary>
    /// Sends a cargo dumper along the zone's lane when the main vehicle enters a dumper call zone.
    /// </summary>
    public class CargoDumperSpawnerManager : MonoBehaviour, IDisposable
    {
        private MiningOperationsService _miningOperations;
        private IVehicleService _vehicleService;
        private DumperCallZoneDescriptor _calledFrom;

        public void Initialize(MiningOperationsService miningOperations, IVehicleService vehicleService)
        {
            _miningOperations = miningOperations;
            _vehicleService = vehicleService;
        }

        private void Update()
        {
            if (_vehicleService == null || _vehicleService.MainVehicle == null)
            {
                return;
            }
            Vector3 position = _vehicleService.MainVehicle.Model3D.transform.position;
            foreach (var zone in FindObjectsOfType<DumperCallZoneDescriptor>())
            {
                bool inside = zone.Contains(position);
                if (inside && zone != _calledFrom)
                {
                    _calledFrom = zone;
                    _miningOperations.SpawnCargoDumper(zone.laneIndex);
                }
                else if (!inside && zone == _calledFrom)
                {
                    _calledFrom = null;
                }
            }
        }

        public void Dispose()
        {
            _vehicleService = null;
            Destroy(this);
        }
    }

    /// <summary>
    /// A box where the main vehicle calls a cargo dumper, which comes along the lane.
    /// </summary>
    public class DumperCallZoneDescriptor : MonoBehaviour
    {
        public int laneIndex;
        public Vector3 size = new Vector3(10f, 5f, 10f);

        public bool Contains(Vector3 position)
        {
            return new Bounds(transform.position, size).Contains(position);
        }
    }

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
