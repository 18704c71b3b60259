/*
 * Each frame, checks the main vehicle's position against every dumper call zone in the scene and
 * asks the mining operations to spawn a dumper once per entry into a zone. Initialize must run
 * first; until then Update returns early.
 */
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
                // Entering zone A spawns once and remembers A. Staying inside spawns nothing more,
                // and leaving A forgets it so the next entry spawns again.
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
            // Cleared first so Update returns early for the rest of the frame, since Destroy only
            // takes effect later.
            _vehicleService = null;
            Destroy(this);
        }
    }
}
