/*
 * Scene service that owns the list of traffic vehicle piece collections and a
 * TrafficVehicleFactory. InitializeInScene builds the factory and waits for it to load, reporting
 * ready or failed through the service events. Create picks a collection by id and forwards it to
 * the factory, and FinalizeInScene disposes every collection and drops the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TellaDor;
using TellaDor.Services;
using VehicleFactory;
using Zenject;

public class TrafficVehicleFactoryService : MonoService, ITrafficVehicleFactoryService
{
    [Inject]
    private IGameObjectCreationService _gameObjectCreationService;
    [Inject]
    private DiContainer _container = null;

    private TrafficVehicleFactory _trafficVehicleFactory;

    public TrafficVehicleFactory TrafficVehicleFactory => _trafficVehicleFactory;

    [SerializeField]
    List<TrafficVehiclePieceCollection> _trafficvehicles;
    public List<TrafficVehiclePieceCollection> trafficVehicles => _trafficvehicles;

    public override event ServiceReady OnServiceReady;
    public override event ServiceInitializationFailed OnServiceFailed;

    public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
    {
        // A second instance reports a warning and returns without creating a factory.
        if (CheckInstance())
        {
            if (OnServiceFailed != null)
            {
                OnServiceFailed(this, ErrorFacility.Scenario, ErrorSeverity.Warning, string.Format("Service {0} has been instanced twice", ServiceName));
            }
            return;
        }

        _trafficVehicleFactory = new TrafficVehicleFactory(_gameObjectCreationService, _container);
        _trafficVehicleFactory.Setup(_gameObjectCreationService, OnFactoryLoaded);
    }

    public void OnExerciseEndInScene()
    {
        // Marks the service ready again when the exercise ends.
        IsServiceReady = true;
    }

    public void FinalizeInScene()
    {
        foreach (TrafficVehiclePieceCollection vehicle in _trafficvehicles)
        {
            vehicle.Dispose();
        }
        _trafficvehicles.Clear();
        _trafficvehicles = null;
    }

    /// <summary>
    /// An unknown id logs an error and falls back to the first entry of the list, so the list must
    /// not be empty.
    /// </summary>
    public void Create(TrafficVehicleInfo.Id vehicleId, Action<GameObject> onVehicleCreated)
    {
        TrafficVehiclePieceCollection vcollection = _trafficvehicles.FirstOrDefault(item => item.Id == vehicleId);
        if (ObjectUtil.IsNull(vcollection))
        {
            string message = "Vehicle " + vehicleId + " not found in traffic vehicle factory";
            Debug.LogError(ServiceName + message + " Loading Default Vehicle!");
            vcollection = _trafficvehicles[0];
        }
        _trafficVehicleFactory.Create(vcollection, onVehicleCreated);
    }

    private void OnFactoryLoaded(BaseTrafficVehicleFactory vehicleFactory)
    {
        // Readiness comes from the factory's own check; a failure is reported as a warning through
        // the event, not thrown.
        if (_trafficVehicleFactory.IsReady())
        {
            IsServiceReady = true;
            if (OnServiceReady != null)
            {
                OnServiceReady(this);
            }
        }
        else
        {
            IsServiceReady = false;
            if (OnServiceFailed != null)
            {
                OnServiceFailed(this, ErrorFacility.Traffic, ErrorSeverity.Warning, "TrafficVehicles Database error found. It could not find the necessary vehicles");
            }
        }
    }
}
