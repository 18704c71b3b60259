/*
 * Scene service that builds a traffic vehicle by id and passes the resulting GameObject to a
 * callback.
 */
using System;
using UnityEngine;
using VehicleFactory;

namespace TellaDor.Services
{
    public interface ITrafficVehicleFactoryService : ISceneService
    {
        void Create(TrafficVehicleInfo.Id vehicleId, Action<GameObject> onVehicleCreated);
    }
}
