using System;
using UnityEngine;

namespace TellaDor.SceneLoaderSingleton
{
    /// <summary>
    /// Places the scene's dynamic objects by name.
    /// </summary>
    public interface ISceneObjectsService
    {
        void CreateDynamicObject(string objectName, Vector3 position, Quaternion rotation, Action<GameObject> onCreated);
    }
}
