using System;
using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>
    /// Creates the objects of a scenario: pooled, spawned for the session, or spawned on the network.
    /// </summary>
    public interface IGameObjectCreationService : ISceneService
    {
        void GetEntity(string entityName, Action<GameObject> onLoad);

        GameObject Create(GameObject prefab);

        void NetCreate(GameObject prefab, Action<GameObject> onNetSpawn);
    }
}
