using System;
using TellaDor.Services;
using UnityEngine;
using Zenject;

namespace VehicleFactory
{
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

        /// <summary>
        /// The model, with what its descriptors name (icon, dust, dip light) created under their pivots.
        /// </summary>
        protected GameObject InstantiateGraphics()
        {
            GameObject graphics = _container.InstantiatePrefab(vehicle.Model3DPrefab.Prefab);
            CreatorTemplates.Instantiate(graphics, TellaDor.SimulatorModes.Mode.Simulation);
            return graphics;
        }
    }
}
