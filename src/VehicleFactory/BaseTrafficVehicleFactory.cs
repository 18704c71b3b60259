using System;
using System.Collections.Generic;
using System.Reflection;
using TellaDor.Services;
using UnityEngine;
using Zenject;

namespace VehicleFactory
{
    /// <summary>
    /// A prefab of a vehicle, loaded by name through the creation service.
    /// </summary>
    [Serializable]
    public class VehiclePiece
    {
        public string prefabName;

        public GameObject Prefab { get; private set; }

        public void SetSpawnServiceAndLoad(IGameObjectCreationService gameObjectCreationService, Action<VehiclePiece> onLoaded)
        {
            gameObjectCreationService.GetEntity(prefabName, prefab =>
            {
                Prefab = prefab;
                onLoaded(this);
            });
        }
    }

    /// <summary>
    /// The pieces a vehicle is assembled from: every VehiclePiece field of the collection.
    /// </summary>
    [Serializable]
    public class GlobalPieceCollection
    {
        protected Dictionary<string, VehiclePiece> allPieces = new Dictionary<string, VehiclePiece>();
        protected List<VehiclePiece> remainingPiecesToBeLoaded = new List<VehiclePiece>();

        protected void RegisterAllPieces()
        {
            allPieces.Clear();
            for (Type type = GetType(); type != null; type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.FieldType == typeof(VehiclePiece) && field.GetValue(this) is VehiclePiece piece)
                    {
                        allPieces[field.Name] = piece;
                    }
                }
            }
        }

        public void Dispose()
        {
            allPieces.Clear();
            remainingPiecesToBeLoaded.Clear();
        }
    }

    /// <summary>
    /// Assembles a traffic vehicle from the loaded pieces of its collection, injecting each piece.
    /// </summary>
    public class BaseTrafficVehicleFactory
    {
        private readonly DiContainer _container;
        private IGameObjectCreationService _gameObjectCreationService;

        protected TrafficVehiclePieceCollection vehicle;

        public BaseTrafficVehicleFactory(DiContainer container)
        {
            _container = container;
        }

        public void Setup(IGameObjectCreationService gameObjectCreationService, Action<BaseTrafficVehicleFactory> onLoaded)
        {
            _gameObjectCreationService = gameObjectCreationService;
            onLoaded(this);
        }

        public bool IsReady() => ObjectUtil.IsNotNull(_gameObjectCreationService);

        protected GameObject InstantiateRoot() => _container.InstantiatePrefab(vehicle.RootPrefab.Prefab);

        protected GameObject InstantiatePhysics() => _container.InstantiatePrefab(vehicle.PhysicsPrefab.Prefab);

        protected GameObject InstantiateGraphics() => _container.InstantiatePrefab(vehicle.Model3DPrefab.Prefab);
    }
}
