/*
 * Keeps a pool of dumper trucks. The constructor asks the factory for three of them. Each creation
 * callback hides the truck, parents it under CargoDumpers and pools it, and the third one tells
 * MiningOperationsService the pool is ready. SpawnCargoDumper puts a pooled truck on a lane. The
 * truck returns to the pool at a dead-end lane or through DisableDumper.
 */
using System.Collections.Generic;
using VehicleDynamics;
using UnityEngine;

namespace TellaDor.Services
{
    public class MiningCargoVehiclesManager
    {
        private readonly ITrafficService _trafficService;
        private JALTALORTrafficSpawner _spawner;
        private IMiningOperationsService _miningOperationsService;
        private ISceneryCargoManager _sceneryCargoManager;

        /// <summary>
        /// Sets both how many trucks are requested from the factory and the pool size that triggers
        /// the ready notification.
        /// </summary>
        private int DumpersCount = 3;
      
        private GameObject _cargoDumpers;
        private MiningOperationsService _miningOS; 

        private List<TSTrafficAI> _vehiclePool;

        public MiningCargoVehiclesManager(ITrafficService trafficService, IMiningOperationsService miningOperationsService)
        {
            _vehiclePool = new List<TSTrafficAI>();
            _trafficService = trafficService;
            
            _spawner = _trafficService.TrafficSpawner;
            _miningOperationsService = miningOperationsService;
            // This is read during construction, so MiningOperationsService must create its cargo
            // manager before building this object.
            _sceneryCargoManager = miningOperationsService.GetCargoManager();
            _cargoDumpers = new GameObject("CargoDumpers");
            // This cast throws InvalidCastException unless the service is a
            // MiningOperationsService, which this class needs for AllDumpersReady and
            // AdditionalNPCPiece.
            _miningOS = (MiningOperationsService)miningOperationsService;

            for (int i = 0; i < DumpersCount; i++)
            {
                _trafficService.FactoryService.Create(VehicleFactory.TrafficVehicleInfo.Id.Dumper,
                    OnDumperCreated);
            }
        }

        ~MiningCargoVehiclesManager()
        {            
            _vehiclePool.Clear();
            _vehiclePool = null;
            _cargoDumpers = null;
            _miningOS = null;
        }

        void OnDumperCreated(GameObject vehicle)
        {
            vehicle.SetActive(false);

            vehicle.transform.parent = _cargoDumpers.transform;

            _vehiclePool.Add(vehicle.GetComponent<TSTrafficAI>());

            // The count is checked only here, so the notification fires when creation fills the
            // pool to three, not when spawned trucks come back.
            if(_vehiclePool.Count == DumpersCount)
            {
                _miningOS.AllDumpersReady();
            }

            // AdditionalNPCPiece must be assigned on the service, because a copy is attached to
            // every created truck.
            GameObject npcPiece = GameObject.Instantiate(_miningOS.AdditionalNPCPiece);
            npcPiece.transform.parent = vehicle.transform;
        }

        public TSTrafficAI SpawnCargoDumper(int laneindex)
        {
            if (_vehiclePool != null && _vehiclePool.Count > 0)
            {
                // Takes the oldest pooled truck, since returned trucks are appended at the end; an
                // empty pool yields null.
                var dumper = _vehiclePool[0];
                _trafficService.SpawnTrafficEntity(dumper, laneindex);
                _vehiclePool.Remove(dumper);
                Debug.Log("MiningCargoVehiclesManager: dumper " + dumper.name + " called on lane " + laneindex + ", " + _vehiclePool.Count + " left in the pool");

                // Subscribed per spawn, after removing a handler left by DisableDumper, and removed
                // when the dead end is reached, so a reused dumper never gets a second handler.
                dumper.DeadEndLaneReached -= CarAiOnDeadEndLaneReached;
                dumper.DeadEndLaneReached += CarAiOnDeadEndLaneReached;

                return dumper;
            }
            return null;
        }

        private void CarAiOnDeadEndLaneReached(object sender)
        {
            var carAi = (TSTrafficAI)sender;
            Debug.Log("MiningCargoVehiclesManager: dumper " + carAi.name + " reached the end of its lane at " + carAi.transform.position + ", back to the pool");
            // Clearing the stop flag, releasing waypoint reservations and parking the truck at the
            // spawner's unused position readies it for its next spawn.
            carAi.fullStop = false;
            carAi.NavigateToWaypoints.UnreserveAll(true, false);
            carAi.Enable(false);
            carAi.gameObject.transform.position = _spawner.unusedCarsPosition;

            _vehiclePool.Add(carAi);

            carAi.DeadEndLaneReached -= CarAiOnDeadEndLaneReached;
        }

        public void DisableDumper(object sender)
        {
            var carAi = (TSTrafficAI)sender;
            
            // Makes the body non-kinematic with interpolation and unsubscribes its unload zone
            // from cargo operations. It then applies the same reset and return to the pool as the
            // dead-end path.
            Rigidbody rigidbody = carAi.GetComponent<Rigidbody>();
            rigidbody.interpolation = RigidbodyInterpolation.Interpolate;
            rigidbody.isKinematic = false;

            UnloadZoneContainer unloadZoneContainer = carAi.GetComponentInChildren<UnloadZoneContainer>();
            _sceneryCargoManager.UnsubscribeToCargoOperations(unloadZoneContainer);
            //To avoid bad ai nav colision at odd waypoints
            carAi.fullStop = false;
            carAi.NavigateToWaypoints.UnreserveAll(true, false);
            carAi.Enable(false);
            carAi.gameObject.transform.position = _spawner.unusedCarsPosition;

            _vehiclePool.Add(carAi);
        }
    }
} 
