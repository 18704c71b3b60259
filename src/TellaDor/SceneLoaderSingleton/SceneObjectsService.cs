using System;
using TellaDor.Services;
using UnityEngine;
using Zenject;

namespace TellaDor.SceneLoaderSingleton
{
    /// <summary>
    /// Places a dynamic object from its prefab, loaded by name, where it is asked for.
    /// </summary>
    public class SceneObjectsService : ISceneObjectsService
    {
        [Inject] private IGameObjectCreationService _creationService;

        public void CreateDynamicObject(string objectName, Vector3 position, Quaternion rotation, Action<GameObject> onCreated)
        {
            _creationService.GetEntity(objectName, prefab =>
            {
                var created = _creationService.Create(prefab);
                created.transform.SetPositionAndRotation(position, rotation);
                Debug.Log("SceneObjectsService: " + objectName + " placed at " + position);
                onCreated(created);
            });
        }
    }
}
