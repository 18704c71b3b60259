using System;
using TellaDor.Services;
using UnityEngine;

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
}
